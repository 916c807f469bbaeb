/*
 * Marks an object with one of four surface kinds, set in the Inspector and exposed read-only
 * through Surface.
 */
using UnityEngine;

public class Boundary : MonoBehaviour 
{
    #region Fields

    [SerializeField] private eSurface _surface;

    #endregion

    #region Properties

    public eSurface Surface
    {
        get { return _surface; }
    }

    #endregion

    #region Enumerations

    public enum eSurface
    {
        Wood,
        Bush,
        Water,
        Stone
    }

    #endregion
}
