namespace Scrpts.UI.Drag___Drop_System
{
    /// <summary>
    /// The kind of slot a drop panel is, and the kind an object was last put in.
    /// </summary>
    public enum Type
    {
        None,
        GameGrid,
        Backpack,
        Shop,
        EditorSpawner
    }
}
