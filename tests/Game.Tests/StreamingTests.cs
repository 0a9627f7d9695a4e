using System.Collections.Generic;
using UnityEngine;
using Xunit;

// J36 Streaming and pooling: WorldObjectMgr switches a level's objects on within their radius of
// the player and off beyond it; DetailPack streams its pack's meshes near the player through
// QuadTreeStream and fades them in; ObjectPoolMgr hands out pooled copies and takes them back.
public class StreamingTests
{
	static GameObject levelObject(string name, Vector3 pos)
	{
		GameObject obj = new GameObject(name);
		obj.transform.position = pos;
		return obj;
	}

	static WorldObjectInfo info(GameObject obj, float radius)
	{
		WorldObjectInfo info = new WorldObjectInfo();
		info.t = obj.transform;
		info.radiusActive = radius;
		return info;
	}

	// the streamed nodes that are on: where their meshes lie
	static List<Vector3> activeNodes()
	{
		List<Vector3> list = new List<Vector3>();
		foreach (MeshFilter mf in Object.FindObjectsOfType<MeshFilter>()) {
			if (mf.name == "detailPackNode" && mf.gameObject.activeInHierarchy) list.Add(mf.sharedMesh.vertices[0]);
		}
		return list;
	}

	[Fact]
	public void levelObjectsAndDetailMeshesFollowThePlayer()
	{
		GameActor player = Play.newGame();
		GameObject campfire = levelObject("Campfire", new Vector3(50f, 0f, 0f));
		GameObject well = levelObject("Well", new Vector3(5f, 0f, 0f));
		well.SetActive(false);
		levelObject("WorldObjects", Vector3.zero).AddComponent<WorldObjectMgr>().worldObjects = new WorldObjectInfo[] { info(campfire, 10f), info(well, 10f) };
		DetailPack pack = levelObject("Grass", Vector3.zero).AddComponent<DetailPack>();
		pack.packName = "PlayerHouseGrass";
		pack.meshesPerNode = 2;
		pack.mat = new Material[] { new Material() };

		Scenes.runFrames(30);
		Assert.False(campfire.activeSelf);
		Assert.True(well.activeSelf);
		Assert.Equal(8, pack.totalMeshes);
		List<Vector3> nodes = activeNodes();
		Assert.Single(nodes);
		Assert.InRange(nodes[0].x, -1f, 6f);

		// the grass fades in over about six seconds
		Assert.True(pack.getObjectPool()[0].mesh.colors[0].a < 0.5f);
		Scenes.runFrames(30 * 7);
		Assert.Equal(1f, pack.getObjectPool()[0].mesh.colors[0].a, 3);

		// across the field: the grass there comes, the grass here goes; the campfire is lit at 5 m
		// and put out again beyond 11 m
		player.setWorldPositionAndRotation(new Vector3(55f, 0f, 0f), Quaternion.identity);
		Scenes.runFrames(70);
		Assert.True(campfire.activeSelf);
		Assert.False(well.activeSelf);
		nodes = activeNodes();
		Assert.Single(nodes);
		Assert.InRange(nodes[0].x, 59f, 66f);
		player.setWorldPositionAndRotation(new Vector3(61.5f, 0f, 0f), Quaternion.identity);
		Scenes.runFrames(70);
		Assert.False(campfire.activeSelf);
		Assert.Equal(0, Engine.ErrorCount);
	}

	[Fact]
	public void poolsHandOutCopiesAndTakeThemBack()
	{
		Play.newGame();
		Vector3 pos = new Vector3(1f, 2f, 3f);
		GameObject spark = ObjectPoolMgr.instance.retrieveStandaloneObject("particles/Sparks", pos, Quaternion.identity);
		GameObject spark2 = ObjectPoolMgr.instance.retrieveStandaloneObject("particles/Sparks");
		Assert.True(spark.activeSelf && spark2.activeSelf);
		Assert.NotSame(spark, spark2);
		Assert.Equal(pos, spark.transform.position);

		ObjectPoolMgr.instance.returnObject(spark, 1f, 0.5f);
		Scenes.runFrames(20);
		Assert.True(spark.activeSelf);
		Scenes.runFrames(20);
		Assert.False(spark.activeSelf);
		Assert.Same(ObjectPoolMgr.instance.tPoolRoot, spark.transform.parent);
		Assert.Same(spark, ObjectPoolMgr.instance.retrieveStandaloneObject("particles/Sparks"));

		Assert.Equal(0, Engine.ErrorCount);
	}
}
