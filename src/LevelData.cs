using UnityEngine;

/// <summary>
/// The levels: how many each difficulty has, the numbers on the faces, the numbers to find and the
/// numbers in the holes. Every value is worked out from the level and the chosen object alone, so
/// a call gives the same value every time.
/// </summary>
public static class LevelData {

    // Levels of easy, normal and hard.
    static int[] num_levels = { 12, 20, 30 };
    // The face numbers change every new_numbers levels, when NewLevel tells the player.
    static int new_numbers = 5;

    public static int GetNumLevels()
    {
        return GetNumLevels(GameData.game_difficulty);
    }

    public static int GetNumLevels(int difficulty)
    {
        return num_levels[difficulty];
    }

    public static int GetNewNumbers()
    {
        return new_numbers;
    }

    /// <summary>
    /// The faces of the current object: 6 on the cube, 18 on the polygon.
    /// </summary>
    static int GetNumFaces()
    {
        if (GameData.game_object == (int)SelectObject.ObjectType.cube) return 6;
        return 18;
    }

    /// <summary>
    /// One number more every second level, never more than the object has faces.
    /// </summary>
    public static int GetSequenceLength(int level)
    {
        int length = 1 + level / 2;
        if (length > GetNumFaces()) length = GetNumFaces();
        return length;
    }

    /// <summary>
    /// The number on face 0 to 17. Faces step by 7 through 1 to 19, so no two faces share a
    /// number; the numbers move on each time the level reaches a multiple of new_numbers.
    /// </summary>
    public static int GetFieldValue(int level, int face)
    {
        int block = level / new_numbers;
        return 1 + (face * 7 + block * 11) % 19;
    }

    /// <summary>
    /// The face of the index-th number to find. It steps by 5, which shares no factor with 6 or 18,
    /// so no face comes twice.
    /// </summary>
    static int GetSequenceFace(int level, int index)
    {
        return (level + index * 5) % GetNumFaces();
    }

    public static int GetSequenceValue(int level, int index)
    {
        return GetFieldValue(level, GetSequenceFace(level, index));
    }

    /// <summary>
    /// Holes 0 to 3. One hole, another one each level, shows the last number to find; the others
    /// show the numbers of the faces after its face.
    /// </summary>
    public static int GetHoleValue(int level, int hole)
    {
        int last = GetSequenceFace(level, GetSequenceLength(level) - 1);
        if (hole == level * 3 % 4)
            return GetFieldValue(level, last);
        return GetFieldValue(level, (last + hole + 1) % GetNumFaces());
    }
}
