/// <summary>
/// Combination modes for grouped inputs, Any at 0 and All at 1.
/// </summary>
public enum InputCombineType
{
    Any,
    All
};
