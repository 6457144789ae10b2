using System.Collections.Generic;
using UnityEngine;
using UnityEngine.U2D;

/// <summary>
/// The project's art and sound as the editor would hold them: named blank placeholders (there is
/// no art), one of each name, and the UI atlas with every sprite name the code asks for.
/// </summary>
public static class Placeholders
{
    static readonly Dictionary<string, Sprite> sprites = new Dictionary<string, Sprite>();
    static readonly Dictionary<string, AudioClip> clips = new Dictionary<string, AudioClip>();
    static SpriteAtlas atlas;

    public static Sprite Sprite(string name)
    {
        Sprite sprite;
        if (!sprites.TryGetValue(name, out sprite)) {
            sprite = new Sprite(name);
            sprites[name] = sprite;
        }
        return sprite;
    }

    public static AudioClip Clip(string name)
    {
        AudioClip clip;
        if (!clips.TryGetValue(name, out clip)) {
            clip = new AudioClip(name);
            clips[name] = clip;
        }
        return clip;
    }

    public static SpriteAtlas Atlas {
        get {
            if (atlas == null) {
                List<Sprite> list = new List<Sprite>();
                for (int rank = 1; rank <= 18; rank++) {
                    list.Add(Sprite("rank" + rank));
                }
                foreach (string name in new[] { "bronzeTV", "silverTV", "goldTV", "star", "cash", "tap", "case", "gamepad" }) {
                    list.Add(Sprite(name));
                }
                atlas = new SpriteAtlas(list);
            }
            return atlas;
        }
    }
}
