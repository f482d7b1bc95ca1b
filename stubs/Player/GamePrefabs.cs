// Stand-in host doing the Unity player's part: builds the prefabs the game clones (jewel,
// explosion, block, swap effect, escape generator, downfall arrow, fireball), each taken out of
// the scene with Engine.MakePrefab as a prefab asset would be.
using UnityEngine;
using B = SceneBuilder;

public static class GamePrefabs
{
	static GameObject Prefab(GameObject go)
	{
		Engine.MakePrefab(go);
		return go;
	}

	public static GameObject Jewel()
	{
		GameObject go = Kit.Obj("Jewel", null);
		Jewel jewel = go.AddComponent<Jewel>();
		jewel._goJewel = Kit.Sprite("JewelSprite", go, "jewel_0");
		jewel._goGlow = Kit.Sprite("JewelGlow", go, "jewel_glow", 0f, 0f, 0.1f);
		jewel._animations = new AnimInfo
		{
			_Touchdown = Kit.Clip("jewelTouchdown", B.T_JEWEL),
			_Select = Kit.Clip("jewelSelect", B.T_JEWEL),
			_Hide = Kit.Clip("jewelHide", B.T_JEWEL, 1f, 0f),
			_Create = Kit.Clip("jewelCreate", B.T_JEWEL, 0f, 1f),
			_Fall = Kit.Clip("jewelFall", B.T_JEWEL),
			_Hint = Kit.Clip("jewelHint", B.T_HINT),
			_EscapeStep1 = Kit.Clip("jewelEscapeStep1", B.T_JEWEL, 1f, 0f),
			_EscapeStep2 = Kit.Clip("jewelEscapeStep2", B.T_JEWEL, 0f, 1f),
		};
		AnimInfo a = jewel._animations;
		jewel._animation = Kit.Anim(go, a._Touchdown, a._Select, a._Hide, a._Create, a._Fall, a._Hint,
			a._EscapeStep1, a._EscapeStep2, Kit.Clip("jewelRotateScaleDown", B.T_JEWEL), Kit.Clip("jewelRotateScaleUp", B.T_JEWEL));
		jewel._sounds = new JewelSounds
		{
			_destroyJewel = new[] { Kit.Sound("jewelDestroy1", 0.3f), Kit.Sound("jewelDestroy2", 0.3f) },
			_createBomb = new[] { Kit.Sound("bombCreate1", 0.5f) },
		};
		BoxCollider box = go.AddComponent<BoxCollider>();
		box.size = new Vector3(B.TILE, B.TILE, 0.2f);
		return Prefab(go);
	}

	public static GameObject Explosion()
	{
		GameObject go = Kit.Obj("Explosion", null);
		JewelExplosion ex = go.AddComponent<JewelExplosion>();
		ex._goExplosion = Kit.Sprite("ExplosionSprite", go, "explosion_0");
		ex._goShockWave = Kit.Obj("ShockWave", go);
		Kit.Particles(ex._goShockWave, B.PS_EXPLOSION);
		ex._goStars = Kit.Obj("Stars", go);
		Kit.Particles(ex._goStars, B.PS_EXPLOSION);
		ex._goExplosionPS = Kit.Obj("Burst", go);
		Kit.Particles(ex._goExplosionPS, B.PS_EXPLOSION);
		ex._goExplosionClassic = Kit.Obj("BurstAround", go);
		Kit.Particles(ex._goExplosionClassic, B.PS_EXPLOSION);
		ex._goScore = Kit.Label("ExplosionScore", go, "");
		Kit.Anim(ex._goScore, null, Kit.Clip("explosionScore", B.T_SCORE), Kit.Clip("explosionScore2", B.T_SCORE));
		ex._animations = new AnimExplInfo
		{
			_ExplosionCross = Kit.Clip("explosionCross", B.T_CROSS),
			_ExplosionCross2x = Kit.Clip("explosionCross2x", B.T_CROSS),
		};
		Kit.Anim(go, null, ex._animations._ExplosionCross, ex._animations._ExplosionCross2x);
		ex._colors = new ParticlesColor { _defaultColor = Color.white, _particleColor = B.JewelColors() };
		return Prefab(go);
	}

	public static GameObject Block()
	{
		GameObject go = Kit.Obj("Block", null);
		Block block = go.AddComponent<Block>();
		Kit.Sprite("BlockSprite", go, "break_blocks/0");
		block._goExplosion = Kit.Obj("BlockExplosion", go);
		Kit.Particles(block._goExplosion, B.PS_BLOCK);
		block._cBlock = B.JewelColors();
		return Prefab(go);
	}

	public static GameObject SwapEffect()
	{
		GameObject go = Kit.Obj("SwapEffect", null);
		Kit.Particles(go, B.PS_SWAP);
		return Prefab(go);
	}

	public static GameObject EscapeGenerator()
	{
		GameObject go = Kit.Obj("EscapeGenerator", null);
		EscapeGenerator gen = go.AddComponent<EscapeGenerator>();
		gen._goVirBg = Kit.Sprite("VirBg", go, "vir_bg");
		gen._goVirFg = Kit.Sprite("VirFg", go, "vir_fg");
		return Prefab(go);
	}

	public static GameObject DownfallArrow()
	{
		return Prefab(Kit.Sprite("DownfallArrow", null, "downfall_arrow"));
	}

	public static GameObject Fireball()
	{
		GameObject go = Kit.Sprite("Fireball", null, "fireball");
		go.AddComponent<Fireball>();
		return Prefab(go);
	}
}
