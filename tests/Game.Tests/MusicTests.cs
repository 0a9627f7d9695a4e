using System.Collections.Generic;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// J35 Music and sound: a scene's MusicConfig hands its clip to MusicMgr, which fades the playing
// music out, swaps the clip and fades back in over the frames the engine runs; SoundPoolMgr plays
// one-shots on pooled sources and loads a combat pool on its first use.
public class MusicTests
{
	[Fact]
	public void sceneMusicFadesOutSwapsAndFadesBackIn()
	{
		Play.reset();
		AudioClip clipOld = new AudioClip();
		AudioClip clipNew = new AudioClip();
		clipNew.length = 60f;
		GameObject objMusic = new GameObject("Music");
		AudioSource source = objMusic.AddComponent<AudioSource>();
		source.clip = clipOld;
		source.volume = 0.8f;
		source.Play();
		objMusic.AddComponent<MusicMgr>();
		new GameObject("SceneMusic").AddComponent<MusicConfig>().musicClip = clipNew;

		Engine.RunFrames(15);
		Assert.Same(clipOld, source.clip);
		Assert.InRange(source.volume, 0.05f, 0.75f);

		Engine.RunFrames(20);
		Assert.Same(clipNew, source.clip);
		Assert.True(source.isPlaying);
		Assert.True(source.volume < 0.8f);

		Engine.RunFrames(40);
		Assert.Equal(0.8f, source.volume, 3);

		// Combat music comes and goes; the scene's clip then plays again.
		MusicMgr.instance.clipCombatMusic = new AudioClip();
		MusicMgr.instance.playCombatMusic();
		Engine.RunFrames(75);
		Assert.Same(MusicMgr.instance.clipCombatMusic, source.clip);
		MusicMgr.instance.stopCombatMusic();
		Engine.RunFrames(75);
		Assert.Same(clipNew, source.clip);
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
