using UnityEngine;
using Xunit;

// J25 Day and night: the game clock runs with play; a level's DayCycleLight, DayCycleRenderSettings
// and DayCycleMaterial set the sun, fog, ambient light and a material's colour from the time of day; an
// IndoorLightingArea switches WorldLightMgr to indoor lighting while the player is inside it.
public class DayCycleTests
{
	// a component as the level holds it: the day in quarters, 06:00, noon and 18:00 (midnight is
	// the scene's own value)
	static T addDayCycle<T>(GameObject obj, System.Action<T> wire) where T : Component
	{
		obj.SetActive(false);
		T c = Scenes.add<T>(obj);
		wire(c);
		obj.SetActive(true);
		return c;
	}

	static void assertColor(Color expected, Color actual)
	{
		Assert.Equal(expected.r, actual.r, 3);
		Assert.Equal(expected.g, actual.g, 3);
		Assert.Equal(expected.b, actual.b, 3);
	}

	[Fact]
	public void lightFogAndAmbientFollowTheClockAndIndoorsSwitchesTheSunOff()
	{
		Play.newGame();

		GameObject objSun = new GameObject("Sun");
		Light sun = objSun.AddComponent<Light>();
		sun.type = LightType.Directional;
		sun.color = Color.blue;		// the scene's midnight values
		sun.intensity = 0f;
		addDayCycle<DayCycleLight>(objSun, d => {
			d.lights = new Light[] { sun };
			d.lightColors = new Color[] { Color.yellow, Color.yellow, Color.blue };
			d.lightIntensities = new float[] { 1f, 1f, 0f };
			d.disableAtIntensity = 0.1f;
		});
		RenderSettings.fogColor = Color.black;
		RenderSettings.ambientLight = Color.black;
		addDayCycle<DayCycleRenderSettings>(new GameObject("DayCycle"), d => {
			d.fogColors = new Color[] { Color.grey, Color.white, Color.grey };
			d.ambientColors = new Color[] { Color.red, Color.red, Color.black };
		});

		Material matWater = new Material();
		addDayCycle<DayCycleMaterial>(new GameObject("Water"), d => {
			d.mats = new Material[] { matWater };
			d.startColor = Color.black;
			d.matColors = new Color[] { Color.grey, Color.white, Color.grey };
		});

		int tick = MyGameMgr.gameTick;
		Scenes.runFrames(90);		// three seconds, a game minute each
		Assert.InRange(MyGameMgr.gameTick, tick + 2, tick + 4);
		Assert.Contains("Day 1, 08:", MyGameMgr.getTimeDesc(MyGameMgr.gameTick));
		Assert.Equal(Color.yellow, sun.color);
		Assert.True(sun.enabled);
		Assert.Equal(Color.red, RenderSettings.ambientLight);
		assertColor(Color.Lerp(Color.grey, Color.white, (MyGameMgr.getPercentDay() - 0.25f) * 4f), RenderSettings.fogColor);
		assertColor(Color.Lerp(Color.grey, Color.white, (MyGameMgr.getPercentDay() - 0.25f) * 4f), matWater.color);

		// Resting until night: the sun goes blue, dims and goes out.
		MyGameMgr.getInstance().wait(12);
		Scenes.runFrames(150);
		Assert.Equal(Color.blue, sun.color);
		Assert.False(sun.enabled);
		assertColor(Color.Lerp(Color.grey, Color.black, (MyGameMgr.getPercentDay() - 0.75f) * 4f), RenderSettings.fogColor);

		// Indoors in the morning: the area's light is on and the sun is off until the player leaves.
		MyGameMgr.getInstance().wait(12);
		Scenes.runFrames(150);
		Assert.True(sun.enabled);
		GameActor player = PlayerInterface.instance.currentActor;
		Vector3 outside = player.transform.position;
		GameObject objHouse = new GameObject("House");
		objHouse.transform.position = outside + new Vector3(10f, 0f, 0f);
		objHouse.transform.localScale = new Vector3(4f, 4f, 4f);
		objHouse.AddComponent<BoxCollider>().isTrigger = true;
		Light lamp = new GameObject("Lamp").AddComponent<Light>();
		IndoorLightingArea area = objHouse.AddComponent<IndoorLightingArea>();
		area.indoorLights = new Light[] { lamp };
		Scenes.runFrames(1);
		Assert.False(lamp.enabled);
		player.setWorldPositionAndRotation(objHouse.transform.position, player.transform.rotation);
		Scenes.runFrames(1);
		Assert.Equal(WorldLightMgr.LightMode.INDOOR, WorldLightMgr.instance.worldLightMode);
		Assert.True(lamp.enabled);
		Assert.False(sun.enabled);
		player.setWorldPositionAndRotation(outside, player.transform.rotation);
		Scenes.runFrames(1);
		Assert.Equal(WorldLightMgr.LightMode.OUTDOOR, WorldLightMgr.instance.worldLightMode);
		Assert.False(lamp.enabled);
		Assert.True(sun.enabled);
		Assert.Equal(0, Engine.ErrorCount);
	}
}
