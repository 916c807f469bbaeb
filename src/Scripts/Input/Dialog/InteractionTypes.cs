/// <summary>
/// Dialog interaction kinds, from Blank at 0 to ListEnd at 9.
/// </summary>
public enum InteractionTypes
{
    Blank,
    Blurb,
    Decision,
    Choices,
    SaleItem,
    Purchase,
    Quest,
    Quit,
    Menu,
    ListEnd
};
