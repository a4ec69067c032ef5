/*
 * Stores each battle map's monster path points and per-point scales, and maps a Z value to a
 * scale. SetMapIndex(n) points the shared fields points, scales and mulPoints at map n's private
 * arrays and loads that map's background into mapMat; until it is first called, points and scales
 * are empty and mulPoints is null. Maps 1 to 8 use one path with a matching scale per point, while
 * maps 9 to 14 list up to three paths in mulPoints and carry no scales. GetScaleByHeroZ does not
 * depend on the map: it interpolates two fixed 31-entry tables.
 */
using UnityEngine;
using System.Collections.Generic;

public class WarTDNode : MonoBehaviour {
	
	// how far is the hero 
	public const float cRangeByRate = 8.4f;
	public const float cHeroRangeOffsetZRate = 0.1f;

	// list of multi paths
	[System.NonSerialized]
	public List<Vector3[]> mulPoints = null;

	// map
	public Material mapMat = null;
	
	// 30 groups of Z to offset hero
	[System.NonSerialized]
	public float[] NodeZbyIndex = new float[] {-3.55f,-2.96f,-2.35f,-1.86f,-1.36f,-0.93f,-0.52f,-0.145f,0.2f,0.52f,0.84f,1.1f,1.36f,1.61f,1.84f,2.06f,2.25f,2.45f,2.65f,2.8f,2.97f,3.13f,3.27f,3.42f,3.56f,3.67f,3.79f,3.9f,4.02f,4.13f,4.22f};
	/// <summary>
	/// One scale per Z boundary in NodeZbyIndex, 31 values falling from 1 to 0.4 in steps of 0.02,
	/// so a larger Z gives a smaller scale. Both tables must keep the same length and NodeZbyIndex
	/// must stay ascending, or GetScaleByHeroZ picks the wrong band or indexes past this array.
	/// </summary>
	[System.NonSerialized]
	public float[] NodeScalebyIndex = new float[] {1f,0.98f,0.96f,0.94f,0.92f,0.9f,0.88f,0.86f,0.84f,0.82f,0.8f,0.78f,0.76f,0.74f,0.72f,0.7f,0.68f,0.66f,0.64f,0.62f,0.6f,0.58f,0.56f,0.54f,0.52f,0.5f,0.48f,0.46f, 0.44f,0.42f,0.4f};

	// points of default
	[System.NonSerialized]
	public Vector3[] points = new Vector3[0];
	// scale of default
	[System.NonSerialized]
	public float[] scales = new float[0];
	// animation of default
	[System.NonSerialized]
	public Vector2[] animIndex = new Vector2[0];

	// points and air points of maps
	[System.NonSerialized]
	public Vector3[] mapAirPoints = new Vector3[] {
		Vector3.zero,
		Vector3.zero,
		Vector3.zero,
		Vector3.zero,
		new Vector3(-5.96F,2F,-2.11F),
		new Vector3(-5.96F,2F,3.98F),
		new Vector3(-5.96F,1F,4.11F),
		new Vector3(-5.96F,2F,-2.11F),
		new Vector3(6.03F,2.5F,3.98F),
		new Vector3(-6.03F,2.5F,3.98F),
		new Vector3(6.03F,2.5F,3.98F),
		new Vector3(-5.80F,1.80F,-3.508F),
		new Vector3(-5.86F,1.80F,-3.50F),
		new Vector3(-5.13F,1.80F,1.80F),
		new Vector3(-5.13F,1.80F,2F)
	};

	// 1. nanjing
	private Vector3[] nanjingpoints = new Vector3[]
	{
		// monsters
		new Vector3(-2.9f,-0.0159769360727007F,2.97F),
		new Vector3(-0.59f,0.1233211F,2.18F),
		new Vector3(-2.7f,0.227353875207328F,1.59F),
		new Vector3(-0.54f,0.384284585070611F,0.7F),
		new Vector3(-3.65f,0.592350337121753F,-0.48f),
		new Vector3(-0.55f,0.911501526296865F,-2.29f),
		new Vector3(2.36f,0.585296861759811F,-0.44f),
		new Vector3(0.94f,0.488317298792703F,0.11f),
		new Vector3(4.64f,0.163875875065515F,1.95f)			
	};
	/// <summary>
	/// Every scales array has exactly one entry per point of its paired points array (nine here),
	/// and the deepest point, z -2.29, gets the largest scale, 1.
	/// </summary>
	private float[] nanjingscales = new float[]
	{
		// monsters
		0.58f,0.7f,0.77f,0.85f, 0.92f, 1f, 0.92f, 0.89f, 0.71f
	};

	// 2. simiao
	private Vector3[] simiaopoints = new Vector3[]
	{
		// monster
		new Vector3(-4.93f,0.1532968282359F,2.01f),
		new Vector3(-3.63f,0.297884560244376F,1.19f),
		new Vector3(-2.05f,0.190325280303853F,1.8f),
		new Vector3(-0.55f,0.377231456055757F,0.74f),	
		new Vector3(-3.04f,0.595876777799861F,-0.5f),
		new Vector3(-0.2f,0.927371F,-2.38f),
		new Vector3(3.58f,0.474210959462674F,0.19f),
		new Vector3(1.86f,0.3560722F,0.86f),
		new Vector3(3.68f,0.1621127F,1.96f),
		new Vector3(4.63f,0.222063700172843F,1.62f),
		new Vector3(5.08f,0.132137025514308F,2.13f)

	};
	/// <summary>
	/// Eleven entries; the peak of 1 again sits on the point with the smallest z, -2.38.
	/// </summary>
	private float[] simiaoscales = new float[]
	{
		// monsters
		0.82f, 0.86f, 0.84f, 0.9f, 0.95f, 1f, 0.92f, 0.89f, 0.82f, 0.84f, 0.79f
	};

	// 3. shanghai
	private Vector3[] shanghaipoints = new Vector3[]
	{
		// monsters
		new Vector3(-4.74f,0.0210517582744609F,2.76F),
		new Vector3(-2.7f,0.192088557714225F,1.79F),
		new Vector3(-5.08f,0.311990916468671F,1.11F),
		new Vector3(-1.18f,0.796889166812502F,-1.64F),
		new Vector3(1.77f,0.475974367525445F,0.18F),
		new Vector3(0.31f,0.359598804593284F,0.84F),
		new Vector3(1.39f,0.267908838220325F,1.36F),
		new Vector3(-0.05f,0.167402685082104F,1.93F),
		new Vector3(2f,0.03692075926156F,2.67F),
		new Vector3(5.06f,0.186798362576324F,1.82F)
	};
	/// <summary>
	/// Ten entries; the largest, 0.98, belongs to the only point with negative z.
	/// </summary>
	private float[] shanghaiscales = new float[]
	{ 
		// monsters
		0.74f, 0.83f, 0.88f, 0.98f, 0.92f, 0.9f, 0.86f, 0.82f, 0.75f, 0.83f
	};

	// 4. cunzhuang
	private Vector3[] cunzhuangpoints = new Vector3[]
	{      
		// monster
		new Vector3(-0.24f,-0.0547689477265485F,3.19F),
		new Vector3(-4.28f,0.123321163337086F,2.18F),
		new Vector3(-2.97f,0.209721254483906F,1.69F),
		new Vector3(-4.7f,0.285541863866188F,1.26F),
		new Vector3(-3.1f,0.423076601244493F,0.48F),
		new Vector3(-4.53f,0.490080898969422F,0.1F),
		new Vector3(-0.61f,0.922081137942208F,-2.35F),
		new Vector3(3.26f,0.49537022200627F,0.07F),
		new Vector3(0.7f,0.343729386305106F,0.93F),
		new Vector3(-0.23f,0.424839700089275F,0.47F),
		new Vector3(-2.37f,0.246749823925657F,1.48F),
		new Vector3(-0.91f,0.174455778331803F,1.89F),
		new Vector3(-0.53f,0.674455776694396F,1.69F),
		new Vector3(1.86f,0.0633698143750049F,2.52F),
		new Vector3(4.58f,0.192088243831196F,1.79F)

	};
	/// <summary>
	/// Fifteen entries; 1 goes to the seventh point, z -2.35.
	/// </summary>
	private float[] cunzhuangscales = new float[]
	{ 
        // monsters
        0.67f, 0.8f, 0.84f, 0.87f, 0.91f, 0.93f, 1f, 0.93f, 0.89f, 0.91f, 0.86f, 0.83f, 0.84f, 0.77f, 0.84f
	};

	// 5. shuixiang
	private Vector3[] shuixiangpoints = new Vector3[]
	{
		// monster
		new Vector3(1.88f,-0.007160872F,2.92f),
		new Vector3(0.93f,0.04926375F,2.6f),
		new Vector3(-0.68f,-0.03360972F,3.07f),
		new Vector3(-3.09f,0.0686599016909529F,2.49f),
		new Vector3(-1.91f,0.126847680814426F,2.16f),
		new Vector3(-5f,0.25732956645932F,1.42f),
		new Vector3(-3.06f,0.416023489086243F,0.52f),
		new Vector3(1f,0.156823F,1.99f),
		new Vector3(4.08f,0.33667613000008F,0.97f),
		new Vector3(2.45f,0.474211F,0.19f),
		new Vector3(1.24f,0.3772314F,0.74f),
		new Vector3(-2.02f,0.647011544364958F,-0.79f),
		new Vector3(0.1f,0.842734F,-1.9f),
		new Vector3(1.34f,0.6999093F,-1.09f),
		new Vector3(3.9f,0.934423777208878F,-2.42f)
	};
	/// <summary>
	/// This path ends at its deepest point, z -2.42, so the scale climbs to 1 on the last entry.
	/// </summary>
	private float[] shuixiangscales = new float[]
	{ 
		// monsters
		0.58f,0.62f,0.55f,0.65f,0.7f,0.79f,0.86f,0.73f,0.82f,0.88f,0.85f,0.94f,0.98f,0.95f,1f
	};

	// 8. baidiminiyuan
	private Vector3[] matoupoints = new Vector3[] 
	{
		// monsters
		new Vector3(-5.55f,0.172692750787735F,1.9F),
		new Vector3(-1.87f,0.01576179F,2.79F),
		new Vector3(-0.23f,0.107451625168324F,2.27F),
		new Vector3(-2.81f,0.23088039457798F,1.57F),
		new Vector3(-0.55f,0.387811143696308F,0.68F),
		new Vector3(1.59f,0.2308802F,1.57F),
		new Vector3(4.4f,0.396627211570739F,0.63F),
		new Vector3(3.56f,0.474211F,0.19F),
		new Vector3(2.2f,0.378994632512331F,0.73F),
		new Vector3(0.91f,0.507713258266449F,0),
		new Vector3(2.39f,0.604692912101746F,-0.55F),
		new Vector3(-0.78f,0.906211674213409F,-2.26F),
		new Vector3(-3.71f,0.571191144180298F,-0.36F),
		new Vector3(-5.62f,0.712252616882325F,-1.16F)
	};
	/// <summary>
	/// Fourteen entries, with 1 on the point at z -2.26.
	/// </summary>
	private float[] matouscales = new float[]
	{ 
		// monsters
		0.74f,0.61f,0.68f,0.77f,0.85f,0.77f,0.85f,0.88f,0.85f,0.89f,0.92f,1f,0.92f,0.97f
	};

	// 7. jidi xueyuan
	private Vector3[] jidixueyuanpoints = new Vector3[] 
	{
		// monsters
		new Vector3(-4.47f,0.04926404f,2.6F),
		new Vector3(-3.74f,0.100398745172603f,2.31F),
		new Vector3(-2.48f,0.04750067f,2.61F),
		new Vector3(-1.25f,0.125084303128079f,2.17F),
		new Vector3(-4.63f,0.2855418f,1.26F),
		new Vector3(-3.47f,0.380758208924579f,0.72F),
		new Vector3(-4.89f,0.449525673857852f,0.33F),
		new Vector3(-1.34f,0.839207554224567f,-1.88F),
		new Vector3(0.61f,0.639958288208788f,-0.75f),
		new Vector3(-0.7f,0.539452072012123f,-0.18f),
		new Vector3(0.49f,0.454815199686682f,0.3f),
		new Vector3(2.41f,0.604692912101746f,-0.55F),
		new Vector3(4.37f,0.387810903319352f,0.68f),
		new Vector3(2.4f,0.287304834543725f,1.25f),
		new Vector3(1.25f,0.393100924807356f,0.65f),
		new Vector3(0.22f,0.315517075928079f,1.09f),
		new Vector3(-1.25f,0.423076493387325f,0.48f),
		new Vector3(-2.1f,0.3366764f,0.97f),
		new Vector3(0.66f,0.185035273457464f,1.83f),
		new Vector3(-0.28f,0.139190359198027f,2.09f),
		new Vector3(1.51f,0.051027f,2.59F),
		new Vector3(4.13f,0.17621875574102f,1.88f),
		new Vector3(4.79f,0.114504427045646f,2.23f)
		
	};
	/// <summary>
	/// 23 entries; no value reaches 1, the largest being 0.99 at z -1.88.
	/// </summary>
	private float[] jidixueyuanscales = new float[]
	{ 
		// monsters
		0.76f, 0.79f, 0.76f, 0.8f, 0.87f, 0.9f, 0.92f, 0.99f, 0.96f, 0.94f, 0.92f, 0.95f, 0.9f, 0.87f, 0.9f, 0.88f, 0.91f, 0.89f, 0.83f, 0.81f, 0.74f, 0.82f, 0.78f    
	};

	// 6. feiji jichang
	private Vector3[] feijipoints = new Vector3[] 
	{
		// monsters
		new Vector3(0.75f,0.0333943417327555f,2.69F),
		new Vector3(3f,0.135663721224318F,2.11F),
		new Vector3(1.72f,0.2220639F,1.62F),
		new Vector3(3.37f,0.2978843F,1.19F),
		new Vector3(0.84f,0.504186773516064F,0.02F),
		new Vector3(-2.83f,0.220300875932444F,1.63F),
		new Vector3(-4.43f,0.311990916468672F,1.11F),
		new Vector3(-2.39f,0.493607285667789F,0.08F),
		new Vector3(-3.74f,0.5870605F,-0.45F),
		new Vector3(-0.73f,0.918554633480695F,-2.33F),
		new Vector3(4.67f,0.3525455F,0.88F)
	};
	/// <summary>
	/// Eleven entries, peaking at 1 on the point at z -2.33.
	/// </summary>
	private float[] feijiscales = new float[]
	{ 
		// monsters
		0.74f, 0.8f, 0.84f, 0.87f, 0.93f, 0.85f, 0.88f, 0.93f, 0.95f, 1f, 0.89f
	};


	// 点分散

	//1
	private Vector3[] map9pointsA = new Vector3[] 
	{
		new Vector3(-3.91F,0.07F,2.47F),
		new Vector3(-2.58F,0.18F,1.85F),		
		new Vector3(-3.45F,0.22F,1.61F),
		new Vector3(-1.99F,0.33F,0.99F),
		new Vector3(-3.09F,0.39F,0.61F),
		new Vector3(-0.69F,0.63F,-0.72F),
		new Vector3(1F,0.49F,0.08F),
		new Vector3(0.44F,0.44F,0.37F),
		new Vector3(1.8F,0.33F,0.97F),
		new Vector3(1.09F,0.3F,1.16F),
		new Vector3(3.13F,0.17F,1.87F),
		new Vector3(5.69F,0.31F,1.07F)
	};
	
	//2
	private Vector3[] map9pointsB = new Vector3[] 
	{
		new Vector3(0.03F,-0F,2.91F),
		new Vector3(-1.91F,0.07F,2.45F),		
		new Vector3(0.17F,0.19F,1.75F),
		new Vector3(-1.99F,0.33F,0.99F),
		new Vector3(-3.09F,0.39F,0.61F),
		new Vector3(-0.69F,0.63F,-0.72F),
		new Vector3(1F,0.49F,0.08F),
		new Vector3(0.44F,0.44F,0.37F),
		new Vector3(1.8F,0.33F,0.97F),
		new Vector3(1.09F,0.3F,1.16F),
		new Vector3(3.13F,0.17F,1.87F),
		new Vector3(5.69F,0.31F,1.07F)
	};
	
	//10
	private Vector3[] map10pointsB = new Vector3[] 
	{
		new Vector3(-0.58F,0.01F,2.77F),
		new Vector3(-3.31F,0.14F,2.06F),		
		new Vector3(-2.44F,0.23F,1.56F),
		new Vector3(-3.86F,0.33F,0.96F),
		new Vector3(-3.16F,0.51F,0.57F),
		new Vector3(-4.56F,0.49F,0.07F)
	};
	
	//11
	private Vector3[] map10pointsC = new Vector3[] 
	{
		new Vector3(-0.58F,0.01F,2.77F),
		new Vector3(0.77F,0.08F,2.4F),		
		new Vector3(-0.94F,0.18F,1.87F),
		new Vector3(0.21F,0.26F,1.41F),
		new Vector3(-1.56F,0.37F,0.75F),
		new Vector3(-0.11F,0.5F,0.05F),
		new Vector3(-1.24F,0.57F,-0.43F),
		new Vector3(0.68F,0.76F,-1.49F)
	};
	
	//12
	private Vector3[] map10pointsD = new Vector3[] 
	{
		new Vector3(-0.58F,0.01F,2.77F),
		new Vector3(0.77F,0.08F,2.4F),		
		new Vector3(3.45F,0.22F,1.63F),
		new Vector3(1.41F,0.37F,0.74F),
		new Vector3(3.15F,0.5F,0.02F)
	};
	
	/// <summary>
	/// Like the map 9 and 10 arrays above, this path has no scales partner, so selecting it leaves
	/// scales as the previous call set it.
	/// </summary>
	private Vector3[] map11points = new Vector3[] 
	{
		new Vector3(-3.72F,-0.01F,2.98F),
		new Vector3(-2.36F,0.15F,1.97F),		
		new Vector3(-3.17F,0.20F,1.71F),
		new Vector3(-2.56F,0.36F,0.79F),
		new Vector3(-3.47F,0.44F,0.35F),
		new Vector3(-1.64F,0.64F,-0.77F),
		new Vector3(-0.07F,0.58F,-0.43F),
		new Vector3(0.6F,0.7F,-1.11F),
		new Vector3(2.22F,0.52F,-0.11F),
		new Vector3(0.99F,0.36F,0.78F),
		new Vector3(2.72F,0.28F,1.23F),
		new Vector3(4.94F,0.26F,1.37F)
	};
	
	private Vector3[] map12points = new Vector3[] 
	{
		new Vector3(-4.26F,0.06F,2.53F),
		new Vector3(-2.25F,0.24F,1.5F),		
		new Vector3(-3.59F,0.38F,0.67F),
		new Vector3(-1.64F,0.58F,-0.44F),
		new Vector3(-0.46F,0.5F,0.03F),
		new Vector3(1.06f,0.6F,-0.58F),
		new Vector3(2.67F,0.38F,0.66F),
		new Vector3(1.31F,0.25F,1.4F),
		new Vector3(3.44F,0.08F,2.37F),
		new Vector3(4.37F,0.01F,2.77F)
	};
	
	private Vector3[] map13points = new Vector3[] 
	{
		new Vector3(-5.22F,0.29F,1.58F),
		new Vector3(-2.63F,0.05F,2.24F),		
		new Vector3(-1.31F,0.25F,1.44F),
		new Vector3(-3.11F,0.35F,0.86F),
		new Vector3(-0.09F,0.45F,-0.47F),
		new Vector3(3.13F,0.65F,1.16F),
		new Vector3(5.06F,0.58F,0.47F)
	};
	
	/// <summary>
	/// map14pointsB starts at its own point and then follows the last five points of this array
	/// exactly.
	/// </summary>
	private Vector3[] map14pointsA = new Vector3[] 
	{
		new Vector3(-4.22F,0.12F,2.38F),
		new Vector3(-2.65F,0.22F,1.61F),		
		new Vector3(-0.06F,0.18F,2.4F),
		new Vector3(1.51F,0.35F,1.79F),
		new Vector3(-1.5F,0.5F,0.6F),
		new Vector3(-0.24F,0.65F,-0.56F),
		new Vector3(3.51F,0.2F,1.18F),
		new Vector3(5.09F,0.3F,0.6F)
	};
	
	private Vector3[] map14pointsB = new Vector3[] 
	{
		new Vector3(-1.55F,0.05F,3.01F),
		new Vector3(1.51F,0.35F,1.79F),		
		new Vector3(-1.5F,0.5F,0.6F),
		new Vector3(-0.24F,0.65F,-0.56F),
		new Vector3(3.51F,0.2F,1.18F),
		new Vector3(5.09F,0.3F,0.6F)
	};

	// use the z of current position
	public float GetScaleByHeroZ(float heroZ)
	{		
		// Any Z below the first boundary, -3.55, returns the top scale, 1.
		if(NodeZbyIndex[0] > heroZ)
			return 1f;

		// Every band is searched; a Z at or past the last one (4.22) falls through to the 0 below.
		for(int i = 1; i < NodeZbyIndex.Length; i++)
		{			
			// The first boundary above heroZ closes the band from NodeZbyIndex[i-1] up to
			// NodeZbyIndex[i] that holds it.
			if(NodeZbyIndex[i] > heroZ)
			{
				// InverseLerp gives heroZ's fraction across the band, 0 at its lower edge and
				// nearing 1 at its upper one.
				float lerp = Mathf.InverseLerp(NodeZbyIndex[i-1], NodeZbyIndex[i], heroZ);				
				// Example: heroZ 0.36 stops at i 9 (0.2 to 0.52), the fraction is 0.5, and the
				// scale is halfway from 0.84 to 0.82, so 0.83. At exactly -3.55 the fraction is 0,
				// giving 1, so the curve has no jump there.
				return Mathf.Lerp(NodeScalebyIndex[i-1], NodeScalebyIndex[i], lerp);
			}
		}	
		
		return 0;
	}

	/// <summary>
	/// Maps 1 to 8 set points and scales, maps 9 to 14 set points and mulPoints, and any other
	/// index changes neither. Each case leaves the other field as the last call left it: loading
	/// map 9 then map 1 keeps map 9's mulPoints, and loading map 1 then map 9 keeps map 1's scales.
	/// </summary>
	public void SetMapIndex(int mapindex)
	{
		switch(mapindex)
		{
		case 1:
			// Assigning an array shares it rather than copying it, so writing into points or
			// scales changes this map's stored data for later calls too.
			points = nanjingpoints;
			scales = nanjingscales;
			break;
		case 2:
			points = simiaopoints;
			scales = simiaoscales;
			break;
		case 3:
			points = shanghaipoints;
			scales = shanghaiscales;
			break;
		case 4:
			points = cunzhuangpoints;
			scales = cunzhuangscales;
			break;
		case 5:
			points = shuixiangpoints;
			scales = shuixiangscales;
			break;
		case 8:
			points = matoupoints;
			scales = matouscales;
			break;
		case 7:
			points = jidixueyuanpoints;
			scales = jidixueyuanscales;
			break;
		case 6:
			points = feijipoints;
			scales = feijiscales;
			break;
		case 9:
			points = map9pointsA;
			// The two map 9 paths differ only in their first three points and match from the
			// fourth on; the first slot is the same array as points and the third is null.
			mulPoints = new List<Vector3[]>() { map9pointsA, map9pointsB, null};
			break;
		case 10:
			// All three map 10 paths start at (-0.58, 0.01, 2.77); C and D also share their second
			// point before splitting.
			points = map10pointsB;
			mulPoints = new List<Vector3[]>() { map10pointsB, map10pointsC,
					map10pointsD};
			break;
		case 11:
			points = map11points;
			// Single-path maps still get a three-slot list with null in the unused slots, so
			// reading mulPoints[1] or [2] yields null rather than an out-of-range exception.
			mulPoints = new List<Vector3[]>() {map11points, null,null};
			break;
		case 12:
			points = map12points;
			mulPoints = new List<Vector3[]>() {map12points, null,null};
			break;
		case 13:
			points = map13points;
			mulPoints = new List<Vector3[]>() {map13points, null,null};
			break;
		case 14:
			points = map14pointsA;
			// Map 14's second path joins the first partway along; the third slot is null.
			mulPoints = new List<Vector3[]>() {map14pointsA,map14pointsB,null};
			break;
		}
		
		// Runs for every index, including ones the switch ignores; map 3 loads Maps/bg-3. If no
		// such asset exists Resources.Load returns null and the material's texture is cleared, and
		// an unassigned mapMat makes this throw NullReferenceException.
		mapMat.mainTexture = Resources.Load("Maps/bg-"+mapindex) as Texture;
	}
}
