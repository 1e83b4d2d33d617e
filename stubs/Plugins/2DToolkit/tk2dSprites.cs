/*
 * Stand-in for 2D Toolkit's renderers (tk2dBaseSprite, tk2dSprite, tk2dSlicedSprite,
 * tk2dSpriteAnimator, tk2dTextMesh). There is no art: a sprite is its name, a blank placeholder,
 * with its colour, scale and (sliced) dimensions and borders; an animator is the name of the clip
 * it plays; a text mesh is its text. Each says what it would draw for the Player's `show`.
 * spriteName (get and set) is the game's own addition to tk2dBaseSprite: setting it is SetSprite.
 */
using UnityEngine;
using UnityEngine.Hosting;

public abstract class tk2dBaseSprite : MonoBehaviour, IShowable
{
	[SerializeField]
	private string _spriteName;
	[SerializeField]
	private Color _color = Color.white;
	[SerializeField]
	private Vector3 _scale = Vector3.one;

	public string spriteName
	{
		get { return _spriteName; }
		set { SetSprite(value); }
	}

	public Color color
	{
		get { return _color; }
		set { _color = value; }
	}

	public Vector3 scale
	{
		get { return _scale; }
		set { _scale = value; }
	}

	/// <summary>Shows the sprite of that name; with no collection every name is a blank sprite.</summary>
	public bool SetSprite(string spriteName)
	{
		_spriteName = spriteName;
		return true;
	}

	public virtual string Show()
	{
		return "sprite " + (_spriteName ?? "none") + Tint(_color) + (_scale != Vector3.one ? " scale " + _scale : "");
	}

	internal static string Tint(Color c) { return c != Color.white ? " " + c : string.Empty; }
}

public class tk2dSprite : tk2dBaseSprite
{
}

public class tk2dSlicedSprite : tk2dBaseSprite
{
	public float borderLeft, borderRight, borderTop, borderBottom;

	[SerializeField]
	private Vector2 _dimensions = new Vector2(50f, 50f);

	public Vector2 dimensions
	{
		get { return _dimensions; }
		set { _dimensions = value; }
	}

	public void SetBorder(float left, float bottom, float right, float top)
	{
		borderLeft = left;
		borderBottom = bottom;
		borderRight = right;
		borderTop = top;
	}

	public override string Show()
	{
		return base.Show() + " size " + _dimensions;
	}
}

public class tk2dSpriteAnimator : MonoBehaviour, IShowable
{
	[SerializeField]
	private string clip;
	private bool playing;

	/// <summary>Plays the current clip again (the default clip when none was named).</summary>
	public void Play()
	{
		playing = true;
	}

	public void Play(string name)
	{
		clip = name;
		playing = true;
	}

	public void Stop()
	{
		playing = false;
	}

	/// <summary>Stops on the clip's first frame; with no frames that is where it stands.</summary>
	public void StopAndResetFrame()
	{
		Stop();
	}

	public string Show()
	{
		return "animation " + (clip ?? "default") + (playing ? " playing" : " stopped");
	}
}

public class tk2dTextMesh : MonoBehaviour, IShowable
{
	[SerializeField]
	private string _text = "";
	[SerializeField]
	private Color _color = Color.white;

	public string text
	{
		get { return _text; }
		set { _text = value ?? string.Empty; }
	}

	public Color color
	{
		get { return _color; }
		set { _color = value; }
	}

	public string Show()
	{
		return "text \"" + _text.Replace("\n", "\\n") + "\"" + tk2dBaseSprite.Tint(_color);
	}
}
