/// <summary>
/// A grid cell is free until a placed part fills it.
/// </summary>
public enum GridCellState
{
    Empty,
    Filled
}

/// <summary>
/// Block shapes. TetrisPool matches a subtype to a type when the subtype's name contains the
/// type's name.
/// </summary>
public enum PartType
{
    SimpleCell,
    Horiz3Line,
    Vert3Line,
    Cube,
    Horiz6,
    Vert6,
    Angle3
}

public enum PartSubType
{
    SimpleCell,

    Horiz3Line,
    Vert3Line,

    Cube,

    Vert6HorRight_0deg,
    Horiz6HorRight_90deg,
    Vert6HorRight_180deg,
    Horiz6HorRight_270deg,

    Vert6HorLeft_0deg,
    Horiz6HorLeft_90deg,
    Vert6HorLeft_180deg,
    Horiz6HorLeft_270deg,

    Vert6LeftZig_0deg,
    Horiz6LeftZig_90deg,

    Vert6RightZig_0deg,
    Horiz6RightZig_90deg,

    Horiz6Trigent_0deg,
    Horiz6Trigent_180deg,
    Vert6Trigent_0deg,
    Vert6Trigent_180deg,

    Angle3_0deg,
    Angle3_90deg,
    Angle3_180deg,
    Angle3_270deg
}

/// <summary>
/// The grid corner from which the next free cell is searched. That cell becomes the same corner
/// of the place a part is offered for.
/// </summary>
public enum SearchDirection
{
    FromLeftTopCorner,
    FromLeftBottomCorner,
    FormRightBottomCorner
}
