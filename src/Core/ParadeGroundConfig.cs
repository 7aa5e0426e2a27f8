using UnityEngine;

public enum TroopType
{
    invalid,
    class_infantry,
    class_ranged,
    class_artyclose,
    class_cavalry,
    class_artyfar
}

/// <summary>
/// Parade ground layout: the two axes of a formation (isometric) and each formation's columns x rows.
/// </summary>
public static class ParadeGroundConfig
{
    public static readonly Vector3 FORMATION_DIR_X = new Vector3(1f, -0.5f, 0f);
    public static readonly Vector3 FORMATION_DIR_Y = new Vector3(-1f, -0.5f, 0f);

    public static readonly Vector2 FORMATION_INFANTRY_RANGED_ARTYCLOSE_TROOPS = new Vector2(5, 4);
    public static readonly Vector2 FORMATION_CAVARLY_TROOPS = new Vector2(4, 3);
    public static readonly Vector2 FORMATION_ARTYFAR = new Vector2(3, 2);
}
