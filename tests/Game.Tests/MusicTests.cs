using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// J35 Music and sound: a scene's MusicConfig hands its clip to MusicMgr, which fades the playing
// music out, swaps the clip and fades back in over the frames the engine runs.
public class MusicTests
{
	[Fact]
	public void sceneMusicFadesOutSwapsAndFadesBackIn()
	{
		Engine.Reset();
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
}
