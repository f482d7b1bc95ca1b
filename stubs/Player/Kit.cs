// Stand-in host doing the Unity player's part: the small makers the scene builder uses for what a
// Unity scene file would hold (objects, labels, sprites, buttons, clips, particle systems, sounds).
using UnityEngine;

public static class Kit
{
	public static GameObject Obj(string name, GameObject parent, float x = 0f, float y = 0f, float z = 0f)
	{
		GameObject go = new GameObject(name);
		if (parent != null) go.transform.parent = parent.transform;
		go.transform.localPosition = new Vector3(x, y, z);
		return go;
	}

	/// <summary>A text label (EasyFontTextMesh with its MeshRenderer).</summary>
	public static GameObject Label(string name, GameObject parent, string text, float x = 0f, float y = 0f)
	{
		GameObject go = Obj(name, parent, x, y, -1f);
		go.AddComponent<MeshRenderer>();
		go.AddComponent<EasyFontTextMesh>().Text = text;
		return go;
	}

	/// <summary>A sprite (tk2dSprite with its MeshRenderer).</summary>
	public static GameObject Sprite(string name, GameObject parent, string sprite, float x = 0f, float y = 0f, float z = 0f)
	{
		GameObject go = Obj(name, parent, x, y, z);
		go.AddComponent<MeshRenderer>();
		go.AddComponent<tk2dSprite>().SetSprite(sprite);
		return go;
	}

	/// <summary>
	/// A clip of the given length; with from/to it scales its object from one to the other, as
	/// every clip that shows or hides something does.
	/// </summary>
	public static AnimationClip Clip(string name, float length, float from = -1f, float to = -1f)
	{
		AnimationClip clip = new AnimationClip();
		clip.name = name;
		if (from >= 0f)
		{
			clip.SetCurve("", typeof(Transform), "localScale.x", AnimationCurve.Linear(0f, from, length, to));
			clip.SetCurve("", typeof(Transform), "localScale.y", AnimationCurve.Linear(0f, from, length, to));
			clip.SetCurve("", typeof(Transform), "localScale.z", AnimationCurve.Linear(0f, from, length, to));
		}
		clip.length = length;
		return clip;
	}

	/// <summary>A clip that slides its object along y from one local height to another.</summary>
	public static AnimationClip SlideClip(string name, float length, float fromY, float toY)
	{
		AnimationClip clip = new AnimationClip();
		clip.name = name;
		clip.SetCurve("", typeof(Transform), "localPosition.y", AnimationCurve.Linear(0f, fromY, length, toY));
		return clip;
	}

	/// <summary>An Animation holding the clips; the first one (may be null) is its default clip.</summary>
	public static Animation Anim(GameObject go, AnimationClip defaultClip, params AnimationClip[] clips)
	{
		Animation anim = go.AddComponent<Animation>();
		if (defaultClip != null)
		{
			anim.AddClip(defaultClip, defaultClip.name);
			anim.clip = defaultClip;
		}
		foreach (AnimationClip c in clips) anim.AddClip(c, c.name);
		return anim;
	}

	/// <summary>
	/// A tk2dUIItem whose press, release and click messages go to the target, with the BoxCollider
	/// the touch hits.
	/// </summary>
	public static tk2dUIItem Item(GameObject go, GameObject target, string click, string down = null, string up = null,
		float width = 2f, float height = 1f)
	{
		tk2dUIItem item = go.AddComponent<tk2dUIItem>();
		item.sendMessageTarget = target;
		item.SendMessageOnClickMethodName = click ?? "";
		item.SendMessageOnDownMethodName = down ?? "";
		item.SendMessageOnUpMethodName = up ?? "";
		BoxCollider box = go.AddComponent<BoxCollider>();
		box.size = new Vector3(width, height, 0.2f);
		return item;
	}

	/// <summary>A plain button: a sprite with a tk2dUIItem.</summary>
	public static GameObject Button(string name, GameObject parent, GameObject target, string click,
		float x, float y, string down = null, string up = null)
	{
		GameObject go = Sprite(name, parent, "button", x, y, -1f);
		Item(go, target, click, down, up);
		return go;
	}

	public static ParticleSystem Particles(GameObject go, float duration)
	{
		ParticleSystem ps = go.AddComponent<ParticleSystem>();
		ps.duration = duration;
		return ps;
	}

	public static AudioClip Sound(string name, float length)
	{
		AudioClip clip = new AudioClip();
		clip.name = name;
		clip.length = length;
		return clip;
	}
}
