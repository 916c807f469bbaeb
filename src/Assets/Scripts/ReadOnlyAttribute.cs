using UnityEngine;

// Allow any field to be marked as read-only, which will disable editing in the Inspector.
public class ReadOnlyAttribute : PropertyAttribute { }
