// The level-select menu, built in code as its Unity scene would hold it; fonts and songs are named placeholders.
using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;

public class MenuScene : Scene
{
    public readonly LevelSelectScript select;
    public readonly ProgressSharing sharing;
    public readonly Transform books;

    public MenuScene()
    {
        Engine.Clear();
        select = Add<LevelSelectScript>("Level Select");
        // 2 is the last index of the three-entry per-level arrays below.
        select.MaxArrayNumber = 2;
        select.Camera = Add<Animator>("Camera");
        select.Backgrounds = Add<Animator>("Backgrounds");
        select.Audio = Add<Animator>("Audio");
        // One entry per level, in level order, as in every per-level array here.
        select.CameraAnimationName = new[] { "Camera To Level 1", "Camera To Level 2", "Camera To Level 3" };
        select.BackgroundAnimationNames = new[] { "Background 1", "Background 2", "Background 3" };
        select.ReverseAnimationNames = new[] { "Background 1 Reverse", "Background 2 Reverse", "Background 3 Reverse" };
        select.LerpParent = new GameObject("Stage").transform;
        select.Positions = new[] { new Vector3(0, 0, 0), new Vector3(-10, 0, 0), new Vector3(-20, 0, 5) };
        select.Islands = new Transform[3];
        select.Profiles = new GameObject[3];
        select.Lights = new GameObject[3];
        select.Songs = new AudioClip[3];
        for (int level = 0; level < 3; level++)
        {
            select.Islands[level] = new GameObject("Island " + (level + 1)).transform;
            // Each island sits at the negative of its Positions entry, so (-20, 0, 5) puts the
            // third island at (20, 0, -5).
            select.Islands[level].position = select.Positions[level] * -1;
            select.Islands[level].SetParent(select.LerpParent);
            select.Profiles[level] = new GameObject("Profile " + (level + 1));
            select.Lights[level] = new GameObject("Light " + (level + 1));
            // Only the first level's profile and light start active, matching the first song
            // loaded into the audio player below.
            select.Profiles[level].SetActive(level == 0);
            select.Lights[level].SetActive(level == 0);
            select.Songs[level] = new AudioClip { name = "Song " + (level + 1) };
        }
        select.PingPongSpeed = 0.1f;
        select.LerpSpeed = 2;
        select.LevelName = Add<Text>("Level Name");
        select.SelectPrompt = Add<Text>("Select Prompt");
        select.ColorChangingFont = new[] { Add<Text>("Play Text"), Add<Text>("Share Text") };
        select.Caviar = new Font { name = "Caviar Dreams" };
        select.Pixel = new Font { name = "Pixel" };
        select.Outlines = new[] { Add<Image>("Left Outline"), Add<Image>("Right Outline") };
        // One seven-character #RRGGBB string per level.
        select.ColorHex = new[] { "#FF7F50", "#6495ED", "#FFFFFF" };
        select.LevelNames = new[] { "Level 1", "Level 2", "Silence" };
        select.Left = Add<Button>("Left");
        // Left starts off because the first level is shown; Press skips the OnClick of a button
        // that is not interactable.
        select.Left.interactable = false;
        select.Right = Add<Button>("Right");
        select.audioPlayer = Add<AudioSource>("Audio Player");
        select.audioPlayer.clip = select.Songs[0];
        select.audioPlayer.Play();
        sharing = Add<ProgressSharing>("Sharing");
        sharing.levelName = "Level 1";
        books = new GameObject("Menu Books").transform;
        Add<TurnObj>("Book Turner").objectToRotate = books;
        // Keys for Scene.Press: "Left" and "Right" call DetermineID with false and true, and
        // "Share" presses the Twitter button.
        buttons["Left"] = (select.Left, () => select.DetermineID(false));
        buttons["Right"] = (select.Right, () => select.DetermineID(true));
        buttons["Share"] = (Add<Button>("Twitter"), sharing.TwitterPress);
    }

    /// <summary>
    /// Treats the rotation as a turn about y only, where y and w are the sine and cosine of half
    /// the angle. Atan2 gives that half angle, which is doubled and turned into degrees. A
    /// 90-degree turn has y = w = 0.707, so atan2 gives 45 degrees and the result is 90; results
    /// fall between -360 and 360.
    /// </summary>
    public double BooksAngle => 2 * Math.Atan2(books.rotation.y, books.rotation.w) * 180 / Math.PI;

    /// <summary>
    /// The books' angle is rounded to whole degrees.
    /// </summary>
    public override string Status() => string.Format(CultureInfo.InvariantCulture,
        "level {0}: {1}, left {2}, right {3}, song {4}, books at {5:0}", select.IDNumber, select.LevelName.text,
        select.Left.interactable ? "on" : "off", select.Right.interactable ? "on" : "off", select.audioPlayer.clip.name, BooksAngle);
}
