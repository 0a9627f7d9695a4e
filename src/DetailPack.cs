/*
 * Streams detail meshes around the current actor: a QuadTreeStream loaded from a named resource
 * calls back onBecameActive and onBecameInactive as nodes enter or leave the query radius, and
 * each active node is drawn through a pooled GameObject holding a MeshFilter and MeshRenderer.
 * Awake maps the detail setting to a density factor and registers with GameMgr only when it is
 * above zero. onGameInit at level THREE then builds the tree, runs a first query and, with fadeIn,
 * starts a repeating fader that raises vertex alpha. Pool entries are reused when their GameObject
 * is inactive in the hierarchy.
 */
using System.Collections.Generic;
using UnityEngine;

public class DetailPack : GameBehaviour, QuadTreeStreamHandler
{
	public float detailLevel = 1f;

	public float activeRadius = 20f;

	public bool fadeIn = true;

	public string packName;

	public int objectLayer;

	public int meshesPerNode;

	public int totalMeshes;

	public int totalFileSize;

	public Material[] mat;

	private Vector3 posLastQuery;

	private QuadTreeStream qst;

	private List<DetailPackInfo> objPool;

	private void Awake()
	{
		// Older device generations always get level 0, which skips registration, so the pack gets
		// no game callbacks.
		if (GameMgr.DEVICE_GEN < GameMgr.DEVICE_GEN2)
		{
			detailLevel = 0f;
		}
		else if (MyGameMgr.detailLevel == MyGameMgr.DetailLevel.Off)
		{
			detailLevel = 0f;
		}
		else if (MyGameMgr.detailLevel == MyGameMgr.DetailLevel.Low)
		{
			detailLevel = 0.2f;
		}
		else if (MyGameMgr.detailLevel == MyGameMgr.DetailLevel.Medium)
		{
			detailLevel = 0.4f;
		}
		else if (MyGameMgr.detailLevel == MyGameMgr.DetailLevel.High)
		{
			detailLevel = 0.7f;
		}
		else if (MyGameMgr.detailLevel == MyGameMgr.DetailLevel.Very_High)
		{
			detailLevel = 1f;
		}
		Debug.Log("Detail PACK level: " + detailLevel);
		if (detailLevel > 0f)
		{
			GameMgr.registerGameBehaviour(this, 2f);
		}
	}

	public override void onGameInit(InitLevel level)
	{
		if (level == InitLevel.THREE)
		{
			if (detailLevel <= 0f)
			{
				Object.Destroy(base.gameObject);
				return;
			}
			initQuadTree();
			onUpdate();
			if (fadeIn)
			{
				InvokeRepeating("onUpdateFaders", 0.3f, 0.3f);
			}
		}
	}

	public void initQuadTree()
	{
		objPool = new List<DetailPackInfo>();
		qst = new QuadTreeStream();
		// Set far away so the first onUpdate finds the actor more than half the radius off and
		// runs a query.
		posLastQuery = new Vector3(-10000f, -10000f, -10000f);
		qst.loadFromResourceFile(packName, detailLevel, fadeIn, this);
		qst.calcStats();
		print(qst.stats.ToString());
	}

	public void traverseAll(QuadTreeStreamHandler handler)
	{
		qst.traverse(handler, Vector3.zero, 999999f);
	}

	public List<DetailPackInfo> getObjectPool()
	{
		return objPool;
	}

	public override void onUpdate()
	{
		// Requeries only after the actor has moved at least half of activeRadius since the last
		// query; with the default 20 that means 10 units.
		if (!(PlayerInterface.instance.currentActor == null) && !(Vector3.Distance(posLastQuery, PlayerInterface.instance.currentActor.myTransform.position) < activeRadius * 0.5f))
		{
			posLastQuery = PlayerInterface.instance.currentActor.myTransform.position;
			qst.traverse(this, PlayerInterface.instance.currentActor.myTransform.position, activeRadius);
			int num = 0;
			foreach (DetailPackInfo obj in objPool)
			{
				if (obj.obj.activeInHierarchy)
				{
					num++;
				}
			}
			Debug.Log("activeNode: " + num + ", queryDistanceCalcs: " + QuadNode.queryDistanceCalcs);
		}
	}

	public void onUpdateFaders()
	{
		foreach (DetailPackInfo item in objPool)
		{
			if (item.obj.activeInHierarchy)
			{
				// While state is 1, every vertex alpha rises 0.05 per 0.3 s tick until the first
				// color's alpha reaches 1; from 0 that is about 20 ticks, some 6 s, after which
				// state becomes 2 and the entry is left alone.
				if (item.state == 1)
				{
					if (item.node.colors[0].a < 1f)
					{
						item.node.addAlphaAll(0.05f);
						// The changed colors are assigned back to the mesh so the new alpha is
						// drawn.
						item.mesh.colors = item.node.colors;
					}
					else
					{
						item.state = 2;
					}
				}
			}
		}
	}

	public DetailPackInfo getNextDetailPackInfo()
	{
		// Linear search for the first entry whose GameObject is inactive; the pool grows only when
		// none is free.
		foreach (DetailPackInfo item in objPool)
		{
			if (!item.obj.activeInHierarchy)
			{
				return item;
			}
		}
		return createDetailPackInfo();
	}

	public DetailPackInfo createDetailPackInfo()
	{
		GameObject objNode = new GameObject("detailPackNode");
		objNode.layer = objectLayer;
		MeshFilter meshFilter = (MeshFilter)objNode.AddComponent(typeof(MeshFilter));
		Mesh mesh = meshFilter.mesh;
		MeshRenderer meshRenderer = (MeshRenderer)objNode.AddComponent(typeof(MeshRenderer));
		meshRenderer.castShadows = false;
		DetailPackInfo detailPackInfo = new DetailPackInfo(objNode, meshRenderer, mesh);
		objPool.Add(detailPackInfo);
		detailPackInfo.clear();
		return detailPackInfo;
	}

	public void onBecameActive(QuadNode node)
	{
		DetailPackInfo nextDetailPackInfo = getNextDetailPackInfo();
		nextDetailPackInfo.setNode(node);
		if (fadeIn)
		{
			// Alpha is zeroed before fillMesh so a fading node starts invisible and onUpdateFaders
			// raises it.
			nextDetailPackInfo.node.setAlphaAll(0f);
		}
		node.fillMesh(fadeIn, mat, nextDetailPackInfo.meshRenderer, nextDetailPackInfo.mesh);
	}

	public void onBecameInactive(QuadNode node)
	{
		// Every entry showing this node is cleared, not just the first match.
		foreach (DetailPackInfo item in objPool)
		{
			if (item.node == node)
			{
				item.clear();
			}
		}
	}

	public void onMeshInstancesLoaded(MeshInstance[] meshInstances)
	{
	}
}
