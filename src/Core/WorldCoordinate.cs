/// <summary>
/// A cell of the world map grid.
/// </summary>
public struct WorldCoordinate
{
    public int X;
    public int Y;

    public WorldCoordinate(int x, int y)
    {
        X = x;
        Y = y;
    }

    public override string ToString()
    {
        return string.Format("({0},{1})", X, Y);
    }
}
