/*
 * Walks every level of both objects at each difficulty through LevelData's getters alone, with
 * GameData's object and difficulty set first. It also checks that the getter without a difficulty
 * agrees with the one given it.
 */
using System.Linq;
using Xunit;

public class LevelDataTests : GameTest
{
    /// <summary>The rules PlayController and HighscoreController rest on, for both objects and each difficulty.</summary>
    [Fact]
    public void LevelsKeepTheirRules()
    {
        Assert.True(LevelData.GetNumLevels(0) < LevelData.GetNumLevels(2));
        for (int shape = 0; shape < 2; shape++)
            for (int difficulty = 0; difficulty < 3; difficulty++)
            {
                GameData.game_object = shape;
                GameData.game_difficulty = difficulty;
                // A cube has 6 faces and the polygon 18, and each face of a level must carry its
                // own number.
                int faces = shape == 0 ? 6 : 18, levels = LevelData.GetNumLevels();
                Assert.Equal(LevelData.GetNumLevels(difficulty), levels);
                int[] before = null;
                int length = 0, hole = -1;
                for (int level = 1; level <= levels; level++)
                {
                    int[] field = Enumerable.Range(0, faces).Select(f => LevelData.GetFieldValue(level, f)).ToArray();
                    Assert.Equal(field, Enumerable.Range(0, faces).Select(f => LevelData.GetFieldValue(level, f)));
                    Assert.Equal(faces, field.Distinct().Count());
                    // The field changes exactly on levels that are multiples of GetNewNumbers:
                    // were it 3, levels 3 and 6 would get new numbers, and every other level would
                    // repeat the one before.
                    if (before != null) Assert.Equal(level % LevelData.GetNewNumbers() != 0, field.SequenceEqual(before));
                    before = field;

                    // Lengths never shrink from level to level and never pass the face count.
                    // Because length starts at 0, level 1 may have any length.
                    Assert.InRange(LevelData.GetSequenceLength(level), length, faces);
                    length = LevelData.GetSequenceLength(level);
                    int[] sequence = Enumerable.Range(0, length).Select(i => LevelData.GetSequenceValue(level, i)).ToArray();
                    Assert.Equal(length, sequence.Distinct().Count());
                    Assert.All(sequence, n => Assert.Contains(n, field));

                    int[] holes = Enumerable.Range(0, 4).Select(h => LevelData.GetHoleValue(level, h)).ToArray();
                    // Exactly one of the four holes shows the sequence's last number.
                    Assert.Single(holes, sequence.Last());
                    int index = System.Array.IndexOf(holes, sequence.Last());
                    // The right hole moves every level. Because hole starts at -1, level 1 takes
                    // any index.
                    Assert.NotEqual(hole, index);
                    hole = index;
                }
                Assert.True(length > LevelData.GetSequenceLength(1));
            }
    }
}
