using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// One sprite of a sheet: UV is its rectangle in the sheet, in 640x960 design units, and its size
/// is the size the screens lay it out with.
/// </summary>
public class Sprite
{
	public string name;
	public Rect UV;
	public Texture texture;
}

/// <summary>
/// Reads sprite sheet data files (Resources/name.txt: a line per sprite, its name and its x, y,
/// width and height in the sheet) and draws sprites by name in GUI design units.
/// </summary>
public class SpriteManager : MonoBehaviour
{
	private Dictionary<string, Sprite> sprites = new Dictionary<string, Sprite>();

	public void parseSpritesFromFile(string fileName)
	{
		TextAsset sheet = (TextAsset)Resources.Load(fileName);
		foreach (string line in sheet.text.Split('\n'))
		{
			string[] f = line.Trim().Split(' ');
			if (f.Length < 5)
			{
				continue;
			}
			Sprite s = new Sprite();
			s.name = f[0];
			s.UV = new Rect(float.Parse(f[1]), float.Parse(f[2]), float.Parse(f[3]), float.Parse(f[4]));
			s.texture = new Texture(s.name, (int)s.UV.width, (int)s.UV.height);
			sprites[s.name] = s;
		}
	}

	/// <summary>The named sprite, or null when no parsed sheet holds it.</summary>
	public Sprite getSpriteForName(string name)
	{
		Sprite s;
		sprites.TryGetValue(name, out s);
		return s;
	}

	public void drawSpriteAtPos(Sprite sprite, Vector2 pos)
	{
		GUI.DrawTexture(new Rect(pos.x, pos.y, sprite.UV.width, sprite.UV.height), sprite.texture);
	}

	public void drawSpriteWithNameAtPos(string name, Vector2 pos)
	{
		drawSpriteAtPos(getSpriteForName(name), pos);
	}
}
