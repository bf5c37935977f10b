// One test for each job of the level-select menu, played through the example's scene.
using UnityEngine;
using Xunit;

/// <summary>
/// xUnit builds a new instance, and so a new MenuScene, for each [Fact], and the assembly-wide
/// setting in LevelTests keeps these tests from running alongside the level's.
/// </summary>
public class MenuTests
{
    readonly MenuScene menu = new MenuScene();

    [Fact]
    public void RightAndLeftBrowseTheLevels()
    {
        var select = menu.select;
        // Left at the first level leaves IDNumber at 0 and the name unchanged.
        menu.Press("Left", 0.1f);
        Assert.Equal(0, select.IDNumber);
        Assert.Equal("<color=#FF7F50>Level 1</color>", select.LevelName.text);
        // Half a second after one Right, the camera, background, profile, light, arrows, name
        // colour and outlines have all moved to the second level, while the audio is still fading
        // out on Song 1.
        menu.Press("Right", 0.5f);
        Assert.Equal(1, select.IDNumber);
        Assert.Equal("Camera To Level 2", select.Camera.state);
        Assert.Equal("Background 2", select.Backgrounds.state);
        Assert.True(select.Profiles[1].activeSelf && select.Lights[1].activeSelf);
        Assert.False(select.Profiles[0].activeSelf || select.Lights[0].activeSelf);
        Assert.True(select.Left.interactable && select.Right.interactable);
        Assert.Equal("<color=#6495ED>Level 2</color>", select.LevelName.text);
        // One blue is expected on the outline, the select prompt and the colour-changing fonts
        // alike.
        var blue = new Color(100 / 255f, 149 / 255f, 237 / 255f);
        Assert.Equal(blue, select.Outlines[1].color);
        Assert.Equal(blue, select.SelectPrompt.color);
        Assert.Equal(blue, select.ColorChangingFont[0].color);
        Assert.Equal("Volume Fade Out", select.Audio.state);
        Assert.Equal("Song 1", select.audioPlayer.clip.name);
        // 1.1 seconds after the click the fade has turned to fade-in on Song 2, so the song
        // changes between 0.5 and 1.1 seconds after the click.
        menu.Play(0.6f);
        Assert.Equal("Volume Fade In", select.Audio.state);
        Assert.Equal("Song 2", select.audioPlayer.clip.name);
        Assert.True(select.LerpParent.position.x < -8);
        Assert.InRange(select.Islands[0].position.y, 0.01f, 0.1f);
        // Scene.Press calls OnClick only while the button is interactable. After these two clicks
        // IDNumber is 2, the last level, and Right is no longer interactable.
        menu.Press("Right", 0.1f);
        menu.Press("Right", 1.1f);
        Assert.Equal(2, select.IDNumber);
        Assert.False(select.Right.interactable);
        Assert.Equal(select.Pixel, select.LevelName.font);
        Assert.Equal(20, select.LevelName.fontSize);
        Assert.Equal(20, select.ColorChangingFont[1].fontSize);
        Assert.Equal("<color=#FFFFFF>Silence</color>", select.LevelName.text);
        Assert.Equal("Song 3", select.audioPlayer.clip.name);
        // Going back from the last level plays the background reversed and hides the third profile
        // and light again.
        menu.Press("Left", 1.1f);
        Assert.Equal(1, select.IDNumber);
        Assert.Equal("Background 2 Reverse", select.Backgrounds.state);
        Assert.False(select.Profiles[2].activeSelf || select.Lights[2].activeSelf);
        Assert.Equal("Song 2", select.audioPlayer.clip.name);
        // Reaching the first level makes Left non-interactable.
        menu.Press("Left");
        Assert.False(select.Left.interactable);
    }

    [Fact]
    public void TheTwitterButtonOpensTheTweetWithTheLevelNameEscaped()
    {
        // The expected URL has spaces as + and the quote, comma and question mark as percent
        // codes, while the exclamation mark is left as it is.
        menu.Press("Share");
        Assert.Equal("https://twitter.com/intent/tweet?text=I+just+beat+%27Level+1%27+in+Musical+Line%2C+think+you+can+too%3F+Check+out+the+game!",
            Application.openedURL);
    }

    [Fact]
    public void EachPressTurnsTheMenuBooksBetween90And0()
    {
        // Each press flips BooksAngle between 90 and 0 whatever the key, while a tenth of a second
        // later the books' rotation set here still reads 10 degrees about x.
        menu.books.rotation = Quaternion.Euler(10, 0, 0);
        menu.Press("Mouse", 0.1f);
        Assert.Equal(90, menu.BooksAngle, 3);
        Assert.Equal(10, menu.books.eulerAngles.x, 3);
        menu.Press("Space", 0.1f);
        Assert.Equal(0, menu.BooksAngle, 3);
        menu.Press("UpArrow", 0.1f);
        Assert.Equal(90, menu.BooksAngle, 3);
    }
}
