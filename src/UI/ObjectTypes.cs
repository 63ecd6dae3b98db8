namespace Scrpts.UI
{
    /// <summary>
    /// The colour a star asks for; None and Rainbow take a laser of any colour.
    /// </summary>
    public enum StarType
    {
        None,
        Rainbow,
        Red,
        Blue,
        Yellow,
        White,
        Light_green,
        Pink,
        Turqoise
    }

    public enum MirrorType
    {
        Flat
    }

    /// <summary>
    /// What a stored cell holds.
    /// </summary>
    public enum ObjectType
    {
        None,
        Laser,
        Mirror,
        Star
    }

    /// <summary>
    /// A GridCell cell shows the selection highlight on its object; a Free cell shows none.
    /// </summary>
    public enum CellType
    {
        Free,
        GridCell
    }
}
