using System.Collections.Generic;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// J35 Music and sound: a scene's MusicConfig hands its clip to MusicMgr, which fades the playing
// music out, swaps the clip and fades back in over the frames the engine runs; the combat music
// plays while the player fights; SoundPoolMgr plays one-shots on pooled sources and loads a combat
// pool on its first use.
public class MusicTests
{
	[Fact]
	public void sceneMusicFadesInAndCombatMusicPlaysWhileThePlayerFights()
	{
		Play.newGame();
		AudioSource source = MusicMgr.instance.GetComponent<AudioSource>();
		AudioClip clipBefore = source.clip;
		float volume = source.volume;
		AudioClip clipScene = new AudioClip();
		clipScene.length = 600f;
		new GameObject("SceneMusic").AddComponent<MusicConfig>().musicClip = clipScene;

		Scenes.runFrames(15);
		Assert.Same(clipBefore, source.clip);
		Assert.InRange(source.volume, 0.05f * volume, 0.95f * volume);
		Scenes.runFrames(20);
		Assert.Same(clipScene, source.clip);
		Assert.True(source.isPlaying);
		Scenes.runFrames(40);
		Assert.Equal(volume, source.volume, 3);

		// the player swings: combat music while he fights, then the scene's music again
		Assert.True(Scenes.press("Attack"));
		Scenes.runFrames(75);
		Assert.NotNull(MusicMgr.instance.clipCombatMusic);
		Assert.Same(MusicMgr.instance.clipCombatMusic, source.clip);
		Assert.True(Scenes.runUntil(() => source.clip == clipScene, 900));
		Assert.Equal(0, Engine.ErrorCount);
	}

	static List<AudioSource> pooledSources()
	{
		return new List<AudioSource>(System.Array.FindAll(Scenes.objMgr.GetComponentsInChildren<AudioSource>(), a => a.name == "_SoundPoolMgrSource"));
	}

	[Fact]
	public void pooledSoundsPlayOnFreeSourcesAndCombatPoolsLoadOnFirstUse()
	{
		Play.newGame();
		Assert.Equal(10, pooledSources().Count);

		// more sounds at once than sources: the pool grows; a source is free again once its clip ends
		GameObject objChest = new GameObject("Chest");
		objChest.transform.position = new Vector3(3f, 0f, 4f);
		AudioClip clip = new AudioClip();
		clip.length = 1f;
		for (int i = 0; i < 12; i++) {
			SoundPoolMgr.instance.playClip(objChest, clip);
		}
		Assert.Equal(12, pooledSources().Count);
		Assert.All(pooledSources(), a => Assert.True(a.isPlaying && a.clip == clip && a.transform.position == objChest.transform.position));
		Scenes.runFrames(40);
		SoundPoolMgr.instance.playClip(objChest, clip);
		Assert.Equal(12, pooledSources().Count);

		// a goblin's cry of pain comes from its model's pool, loaded once, at the goblin
		GameActorNpc goblin = Scenes.addNpc<ActorMeleeEnemyStateMgr>("GoblinGrunt", new Vector3(0f, 0f, 200f));
		Scenes.runFrames(5);
		goblin.applyHealthChange(-1f, null);
		goblin.applyHealthChange(-1f, null);
		Assert.Single(Scenes.objMgr.GetComponentsInChildren<SoundPoolCombatSource>());
		AudioSource pain = pooledSources().Find(a => a.isPlaying && a.clip.name.EndsWith("clipPain"));
		Assert.Equal(goblin.transform.position, pain.transform.position);
		Assert.Equal(0, Engine.ErrorCount);
	}
}
