/*
 * Spawns coins, diamonds and spikes around the object named Moon by cloning template objects found
 * in the scene. Start caches the four transforms in static fields, picks counts from
 * GUISettingss.selectionLevel and calls the three static create methods at the moon's position.
 * Those methods read the cached templates, so Start must run before any call to them. Each clone
 * is pushed out along a random direction, then turned so its up axis points away from the moon.
 */
using System;
using Boo.Lang.Runtime;
using UnityScript.Lang;

[Serializable]
public class ObjectsGenerator : UnityEngine.MonoBehaviour
{
	[NonSerialized]
	public static UnityEngine.Transform coin;
	
	[NonSerialized]
	public static UnityEngine.Transform diamond;
	
	[NonSerialized]
	public static UnityEngine.Transform spikes;
	
	[NonSerialized]
	public static UnityEngine.Transform moon;
	
	public ObjectsGenerator()
	{
	}

	public virtual void Start()
	{
		// Find sees only active objects, so each named template must be active when Start runs.
		ObjectsGenerator.moon = UnityEngine.GameObject.Find("Moon").transform;
		ObjectsGenerator.coin = UnityEngine.GameObject.Find("Coin").transform;
		ObjectsGenerator.diamond = UnityEngine.GameObject.Find("Diamond").transform;
		ObjectsGenerator.spikes = UnityEngine.GameObject.Find("D Spikes").transform;
		// The defaults equal level 0, so any selectionLevel outside 0..2 also spawns 5, 5 and 3.
		int thecoins = 5;
		int thediamonds = 5;
		int thespikes = 3;
		if (GUISettingss.selectionLevel == 0)
		{
			thecoins = 5;
			thediamonds = 5;
			thespikes = 3;
		}
		if (GUISettingss.selectionLevel == 1)
		{
			thecoins = 10;
			thediamonds = 10;
			thespikes = 6;
		}
		if (GUISettingss.selectionLevel == 2)
		{
			thecoins = 15;
			thediamonds = 15;
			thespikes = 9;
		}
		{
			object i = null;
			// The boxed counter is compared and incremented through RuntimeServices, so the loop
			// runs thecoins times.
			i = 0;
			while (RuntimeServices.ToBool(RuntimeServices.InvokeBinaryOperator("op_LessThan", i, thecoins)))
			{
				ObjectsGenerator.createCoin(ObjectsGenerator.moon.transform.position, false);
				i = RuntimeServices.InvokeBinaryOperator("op_Addition", i, 1);
			}
		}
		{
			object i = null;
			i = 0;
			while (RuntimeServices.ToBool(RuntimeServices.InvokeBinaryOperator("op_LessThan", i, thediamonds)))
			{
				ObjectsGenerator.createDiamond(ObjectsGenerator.moon.transform.position, false);
				i = RuntimeServices.InvokeBinaryOperator("op_Addition", i, 1);
			}
		}
		{
			object i = null;
			i = 0;
			while (RuntimeServices.ToBool(RuntimeServices.InvokeBinaryOperator("op_LessThan", i, thespikes)))
			{
				ObjectsGenerator.createSpike(ObjectsGenerator.moon.transform.position, false);
				i = RuntimeServices.InvokeBinaryOperator("op_Addition", i, 1);
			}
		}
	}

	public static void createCoin(UnityEngine.Vector3 tposition, bool ingame)
	{
		// Random.rotation sets the direction in which the clone is pushed out along its up axis.
		UnityEngine.Transform tcoin = (UnityEngine.Transform)UnityEngine.Object.Instantiate(ObjectsGenerator.coin, tposition, UnityEngine.Random.rotation);
		// Instantiate appends "(Clone)" to the name, so the template's name is restored.
		tcoin.name = "Coin";
		// When ingame is true, the clone stays at tposition with no outward push.
		if (ingame)
		{
		}
		else
		{
			// Integer Random.Range excludes its maximum and returns min when min equals max. Level
			// 0 gives exactly 30, level 1 gives 30 to 39 and level 2 gives 30 to 49.
			tcoin.position = tcoin.position + tcoin.up * UnityEngine.Random.Range(30, 30 + 10 * GUISettingss.selectionLevel);
		}
		UnityEngine.Vector3 toMoon = ObjectsGenerator.moon.position - tcoin.position;
		// Replaces the random rotation so up points away from the moon. forward is perpendicular
		// to up, so the velocity below runs tangent to the moon.
		tcoin.rotation = UnityEngine.Quaternion.FromToRotation(UnityEngine.Vector3.up, -toMoon);
		tcoin.rigidbody.velocity = tcoin.forward * 15;
	}

	public static void createDiamond(UnityEngine.Vector3 tposition, bool ingame)
	{
		UnityEngine.Transform tdiamond = (UnityEngine.Transform)UnityEngine.Object.Instantiate(ObjectsGenerator.diamond, tposition, UnityEngine.Random.rotation);
		tdiamond.name = "Diamond";
		if (ingame)
		{
		}
		else
		{
			tdiamond.position = tdiamond.position + tdiamond.up * UnityEngine.Random.Range(30, 30 + 10 * GUISettingss.selectionLevel);
		}
		UnityEngine.Vector3 toMoon = ObjectsGenerator.moon.position - tdiamond.position;
		// Unlike coins and spikes, diamonds get no starting velocity.
		tdiamond.rotation = UnityEngine.Quaternion.FromToRotation(UnityEngine.Vector3.up, -toMoon);
	}

	public static void createSpike(UnityEngine.Vector3 tposition, bool ingame)
	{
		UnityEngine.Transform tspike = (UnityEngine.Transform)UnityEngine.Object.Instantiate(ObjectsGenerator.spikes, tposition, UnityEngine.Random.rotation);
		tspike.name = "D Spikes";
		if (ingame)
		{
		}
		else
		{
			tspike.position = tspike.position + tspike.up * UnityEngine.Random.Range(30, 30 + 10 * GUISettingss.selectionLevel);
		}
		UnityEngine.Vector3 toMoon = ObjectsGenerator.moon.position - tspike.position;
		tspike.rotation = UnityEngine.Quaternion.FromToRotation(UnityEngine.Vector3.up, -toMoon);
		tspike.rigidbody.velocity = tspike.forward * 15;
	}

	public virtual void Main()
	{
	}
}
