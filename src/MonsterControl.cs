/*
 * Runs monster waves for a level and saves and restores them through PlayerPrefs. GeneralLevel
 * holds fixed per-wave tables of monster ids, counts and run lines, which are read at the row
 * given by wave number plus a per-map offset from _monByMapIndex. SpawnMonsters advances the wave
 * and gives each distinct id a texture in the monMat materials. SpawnMonsterInNormalWay then
 * instantiates every monster of the wave into consecutive gr.monsters slots from 1 and releases
 * them one at a time, per line when the wave uses several lines. SaveMonsterInfoNormal stores
 * released living monsters and the unreleased counts as delimited strings. ResumeMonsters reads
 * and deletes them, rebuilds the wave through SpawnMonstersFromData and SpawnMonsterResume, and
 * puts each saved monster back in its saved slot.
 */
using UnityEngine;
using System.Collections;
using LitJson;
using System.Collections.Generic;
using System.Linq;

public class MonsterControl : MonoBehaviour {

	/// <summary>
	/// Grey tint given to a material when a monster texture is loaded into it. It has the same
	/// value as the reset colour applied to the other materials at the start of each material pass.
	/// </summary>
	public static Color cVsblMonMatColor = new Color(0.5f,0.5f,0.5f,1.0f);
	
	#region general level data
	public GameRef gr;
    /// <summary>
    /// Wave currently being spawned or resumed. SpawnMonsters and SpawnMonstersFromData replace it,
    /// and SpawnMonsterByLine, SpawnMonsterFromData and SpawnToStr read it, so those three must run
    /// after a wave has been built.
    /// </summary>
    public GeneralLevel gl;
	/// <summary>
	/// Cumulative wave offsets per map index. Entry m is the table row just before map m's first
	/// wave, and entry m+1 minus entry m is the map's wave count. Map 9 starts at 16 and the next
	/// entry is 37, so it has 21 waves stored in rows 17 to 37. Row 0 of each table is a
	/// placeholder because waves are numbered from 1.
	/// </summary>
	public static int[] _monByMapIndex = new int[]{0,0,0,0,0,0,0,0,0,16,37,63,94,125,161,202};
	
	/// <summary>
	/// Materials that receive the textures of the wave's distinct monster ids. The 1-based number
	/// of the material a group uses is stored in gl.manager, and the same number selects that
	/// group's gr.monSpriteManager entry.
	/// </summary>
	public Material[] monMat = new Material[2];
	/// <summary>
	/// Holds the (wave number, map offset) pair passed to the GeneralLevel constructors.
	/// </summary>
	private Vector2 temp;
	/// <summary>
	/// Map index behind the Tmp property.
	/// </summary>
	private int tmp;
	/// <summary>
	/// Set by DisposeMonsters. Once it is true, the release loops stop calling ReadyGo for monsters
	/// they have not released yet.
	/// </summary>
	private bool isStop;
	/// <summary>
	/// Seconds between successive Instantiate calls while a wave's monsters are created. The wait
	/// before release subtracts slot count times this value, so creation plus waiting comes to
	/// about gr.gameCtr.spawnTime.
	/// </summary>
	private float tpSpawnerTime = 0.1f;

    /// <summary>
    /// Per-wave spawn description. The parameterless constructor rebuilds all three tables for
    /// every instance, so the arrays it hands out belong to that instance alone and can be
    /// decremented without affecting later waves. The tables are parallel: row r of the id, count
    /// and line tables describes one wave, and position k in those rows describes one group of
    /// monsters.
    /// </summary>
    public class GeneralLevel
    {

        private List<int[]> _monsterID_LevelArr;
        private List<int[]> monsterIDs { get { return _monsterID_LevelArr; } }
        public int id;
        public int monLevel;

        /// <summary>
        /// Monster id per group, in spawn order.
        /// </summary>
        public int[] monsterID;
        /// <summary>
        /// Monsters per group still to be instantiated. SpawnMonsterInNormalWay counts these down
        /// to zero.
        /// </summary>
        public int[] monsterCount;
        /// <summary>
        /// Monsters per group not yet released with ReadyGo. It starts as a copy of monsterCount,
        /// the release loops decrement it, and SpawnToStr saves it.
        /// </summary>
        public int[] resumeMCount;
        /// <summary>
        /// Per group, the 1-based material and sprite-manager number chosen by the material pass in
        /// SpawnMonsters or SpawnMonstersFromData.
        /// </summary>
        public int[] manager;

        /// <summary>
        /// Seconds waited before releasing one monster, indexed by monster id. Id 7 waits 2.5, ids
        /// 9 and 10 wait 2.0, and all other listed ids wait 1.5. The table has 20 entries, so ids 0
        /// to 19 are covered.
        /// </summary>
        public static float[] spawnDuraByID = 
            {
              1.5f,1.5f,1.5f,1.5f,1.5f,1.5f,1.5f,2.5f,1.5f,2.0f,
              2.0f,1.5f,1.5f,1.5f,1.5f,1.5f,1.5f,1.5f,1.5f,1.5f
            };
        public float[] spawnDura;

        private List<int[]> _monsterCounts;
        private List<int[]> _monsterLines;
        /// <summary>
        /// Run line per group, passed to SetMonsterRunLine.
        /// </summary>
        public int[] monsterLine;

        /// <summary>
        /// Number of runs of equal consecutive values in monsterLine: {1,1,1} gives 1, {1,2} gives
        /// 2 and {1,2,1} gives 3. A value of 1 selects the single-sequence release path, and any
        /// other value selects per-group release coroutines.
        /// </summary>
        public int mulLineSpawn;

        #region By Map Index
        /// <summary>
        /// Collects each distinct monster id used by any wave of a map, in first-seen order. For
        /// map 9 it scans rows 17 to 37, the same rows that waves 1 to 21 read through id +
        /// monLevel.
        /// </summary>
        public int[] GetMonsterByMapIndex(int mapIndex)
        {
            List<int> tMons = new List<int>();

            // Both bounds are shifted by one because row 0 is the placeholder and wave n of a map
            // with offset k lives at row k + n.
            for (int i = _monByMapIndex[mapIndex] + 1; i < _monByMapIndex[mapIndex + 1] + 1; i++)
            {
                int[] tInt = monsterIDs[i];
                for (int j = 0; j < tInt.Length; j++)
                {
                    if (!tMons.Contains(tInt[j]))
                        tMons.Add(tInt[j]);
                }
            }
            return tMons.ToArray();
        }
        #endregion

        /// <summary>
        /// Fills the three parallel tables. The trailing number comments are labels only, so a
        /// row's index must be found by counting from row 0.
        /// </summary>
        public GeneralLevel()
        {
            _monsterID_LevelArr = new List<int[]>();

            // Row 0 fills the slot that no wave reads, which keeps wave n of a map with offset k
            // at row k + n.
            _monsterID_LevelArr.Add(new int[]{0});//0

            _monsterID_LevelArr.Add(new int[]{8,3});//1

            _monsterID_LevelArr.Add(new int[]{2,6,8});//2
            _monsterID_LevelArr.Add(new int[]{3,8});
            _monsterID_LevelArr.Add(new int[]{2,5,6});

            _monsterID_LevelArr.Add(new int[]{2,3,9});//3
            _monsterID_LevelArr.Add(new int[]{6,8});
            _monsterID_LevelArr.Add(new int[]{1,3,5});

            _monsterID_LevelArr.Add(new int[]{1,9});//4
            _monsterID_LevelArr.Add(new int[]{2,6});
            _monsterID_LevelArr.Add(new int[]{3,5,7});

            _monsterID_LevelArr.Add(new int[]{1,4,8});//5
            _monsterID_LevelArr.Add(new int[]{3,5,8});
            _monsterID_LevelArr.Add(new int[]{1,6});

            _monsterID_LevelArr.Add(new int[]{2,4,8});//6
            _monsterID_LevelArr.Add(new int[]{2,7,8});
            _monsterID_LevelArr.Add(new int[]{11});


            // Map 9's first wave reads this row (offset 16 plus wave 1 gives row 17): ids 1 and 3,
            // paired with counts {3,3} and lines {1,2}.
            _monsterID_LevelArr.Add(new int[]{1,3});//7
            _monsterID_LevelArr.Add(new int[]{2,4});
            _monsterID_LevelArr.Add(new int[]{3,6});
            _monsterID_LevelArr.Add(new int[]{4,2});
            _monsterID_LevelArr.Add(new int[]{5,8});
            _monsterID_LevelArr.Add(new int[]{6,5});
            _monsterID_LevelArr.Add(new int[]{7,3});
            _monsterID_LevelArr.Add(new int[]{8,5});
            _monsterID_LevelArr.Add(new int[]{9,7});
            _monsterID_LevelArr.Add(new int[]{10,5});

            _monsterID_LevelArr.Add(new int[]{1,3});//8
            _monsterID_LevelArr.Add(new int[]{2,5});
            _monsterID_LevelArr.Add(new int[]{3,8});
            _monsterID_LevelArr.Add(new int[]{4,10});
            _monsterID_LevelArr.Add(new int[]{5,3});
            _monsterID_LevelArr.Add(new int[]{6,4});
            _monsterID_LevelArr.Add(new int[]{7,9});
            _monsterID_LevelArr.Add(new int[]{8,6});
            _monsterID_LevelArr.Add(new int[]{9,7});
            _monsterID_LevelArr.Add(new int[]{10,6});
            _monsterID_LevelArr.Add(new int[]{11,16});

            _monsterID_LevelArr.Add(new int[]{1,3,2});//9
            _monsterID_LevelArr.Add(new int[]{3,5,1});
            _monsterID_LevelArr.Add(new int[]{4,5,8});
            _monsterID_LevelArr.Add(new int[]{2,7,8});
            _monsterID_LevelArr.Add(new int[]{4,6,7});
            _monsterID_LevelArr.Add(new int[]{2,7,9});
            _monsterID_LevelArr.Add(new int[]{6,10,8});
            _monsterID_LevelArr.Add(new int[]{1,6,3});
            _monsterID_LevelArr.Add(new int[]{3,4,9});
            _monsterID_LevelArr.Add(new int[]{9,7});

            _monsterID_LevelArr.Add(new int[]{1,3,2});//10
            _monsterID_LevelArr.Add(new int[]{3,5,1});
            _monsterID_LevelArr.Add(new int[]{4,5,8});
            _monsterID_LevelArr.Add(new int[]{2,7,8});
            _monsterID_LevelArr.Add(new int[]{4,6,7});
            _monsterID_LevelArr.Add(new int[]{1,7,9});
            _monsterID_LevelArr.Add(new int[]{6,10,8});
            _monsterID_LevelArr.Add(new int[]{1,6,3});
            _monsterID_LevelArr.Add(new int[]{3,4,9});
            _monsterID_LevelArr.Add(new int[]{9,7});

            _monsterID_LevelArr.Add(new int[]{1,3,2});//11
            _monsterID_LevelArr.Add(new int[]{3,5,1});
            _monsterID_LevelArr.Add(new int[]{4,5,8});
            _monsterID_LevelArr.Add(new int[]{2,7,8});
            _monsterID_LevelArr.Add(new int[]{4,6,7});
            _monsterID_LevelArr.Add(new int[]{1,11,1});

            _monsterID_LevelArr.Add(new int[]{1,2});
            _monsterID_LevelArr.Add(new int[]{2,3});
            _monsterID_LevelArr.Add(new int[]{3,4});
            _monsterID_LevelArr.Add(new int[]{4,5});
            _monsterID_LevelArr.Add(new int[]{5,6});
            _monsterID_LevelArr.Add(new int[]{6,7,8});
            _monsterID_LevelArr.Add(new int[]{7,8,9});
            _monsterID_LevelArr.Add(new int[]{8,9,10});
            _monsterID_LevelArr.Add(new int[]{1,3,5});
            _monsterID_LevelArr.Add(new int[]{2,4,6});
            _monsterID_LevelArr.Add(new int[]{3,5,7});
            _monsterID_LevelArr.Add(new int[]{4,6,8});
            _monsterID_LevelArr.Add(new int[]{5,7,9});
            _monsterID_LevelArr.Add(new int[]{6,8,10});
            _monsterID_LevelArr.Add(new int[]{1,3,6});
            _monsterID_LevelArr.Add(new int[]{2,4,6});
            _monsterID_LevelArr.Add(new int[]{3,5,7});
            _monsterID_LevelArr.Add(new int[]{4,6,8});
            _monsterID_LevelArr.Add(new int[]{5,7,9});
            _monsterID_LevelArr.Add(new int[]{16});
            _monsterID_LevelArr.Add(new int[]{1,3,5});
            _monsterID_LevelArr.Add(new int[]{2,4,6});
            _monsterID_LevelArr.Add(new int[]{4,6,8});
            _monsterID_LevelArr.Add(new int[]{4,6,8});
            _monsterID_LevelArr.Add(new int[]{5,7,6});
            _monsterID_LevelArr.Add(new int[]{6,8,10});
            _monsterID_LevelArr.Add(new int[]{1,3,5});
            _monsterID_LevelArr.Add(new int[]{2,4,6});
            _monsterID_LevelArr.Add(new int[]{3,5,7});
            _monsterID_LevelArr.Add(new int[]{4,6,6});
            _monsterID_LevelArr.Add(new int[]{11});


            _monsterID_LevelArr.Add(new int[]{3,4});//13
            _monsterID_LevelArr.Add(new int[]{2,3});
            _monsterID_LevelArr.Add(new int[]{4,5});
            _monsterID_LevelArr.Add(new int[]{6,7});
            _monsterID_LevelArr.Add(new int[]{7,6});
            _monsterID_LevelArr.Add(new int[]{4,5,6});
            _monsterID_LevelArr.Add(new int[]{3,5,7});
            _monsterID_LevelArr.Add(new int[]{1,3,4});
            _monsterID_LevelArr.Add(new int[]{5,6,7});
            _monsterID_LevelArr.Add(new int[]{2,8,6});
            _monsterID_LevelArr.Add(new int[]{5,7,8});
            _monsterID_LevelArr.Add(new int[]{4,5,6});
            _monsterID_LevelArr.Add(new int[]{7,8,9});
            _monsterID_LevelArr.Add(new int[]{8,9,10});
            _monsterID_LevelArr.Add(new int[]{2,4,6});
            _monsterID_LevelArr.Add(new int[]{3,5,6});
            _monsterID_LevelArr.Add(new int[]{4,7,10});
            _monsterID_LevelArr.Add(new int[]{1,2,8});
            _monsterID_LevelArr.Add(new int[]{6,7,10});
            _monsterID_LevelArr.Add(new int[]{16});
            _monsterID_LevelArr.Add(new int[]{3,9,6});
            _monsterID_LevelArr.Add(new int[]{4,5,7});
            _monsterID_LevelArr.Add(new int[]{6,8,9});
            _monsterID_LevelArr.Add(new int[]{2,4,10});
            _monsterID_LevelArr.Add(new int[]{6,8,6});
            _monsterID_LevelArr.Add(new int[]{2,4,7});
            _monsterID_LevelArr.Add(new int[]{3,8,10});
            _monsterID_LevelArr.Add(new int[]{1,5,8});
            _monsterID_LevelArr.Add(new int[]{4,6,7});
            _monsterID_LevelArr.Add(new int[]{2,9,6});
            _monsterID_LevelArr.Add(new int[]{11});

            _monsterID_LevelArr.Add(new int[]{5,8});//12
            _monsterID_LevelArr.Add(new int[]{4,9});
            _monsterID_LevelArr.Add(new int[]{1,2});
            _monsterID_LevelArr.Add(new int[]{3,5,8});
            _monsterID_LevelArr.Add(new int[]{8,10});
            _monsterID_LevelArr.Add(new int[]{2,3,7});
            _monsterID_LevelArr.Add(new int[]{4,8});
            _monsterID_LevelArr.Add(new int[]{5,9,10});
            _monsterID_LevelArr.Add(new int[]{2,5,8});
            _monsterID_LevelArr.Add(new int[]{1,7,8});
            _monsterID_LevelArr.Add(new int[]{3,5});
            _monsterID_LevelArr.Add(new int[]{5,7,8});
            _monsterID_LevelArr.Add(new int[]{3,7});
            _monsterID_LevelArr.Add(new int[]{3,7,8});
            _monsterID_LevelArr.Add(new int[]{7,9,10});
            _monsterID_LevelArr.Add(new int[]{3});
            _monsterID_LevelArr.Add(new int[]{5,6,7});
            _monsterID_LevelArr.Add(new int[]{3,6,7});
            _monsterID_LevelArr.Add(new int[]{6,7});
            _monsterID_LevelArr.Add(new int[]{6,10});
            _monsterID_LevelArr.Add(new int[]{3,5});
            _monsterID_LevelArr.Add(new int[]{10,4,8});
            _monsterID_LevelArr.Add(new int[]{9,5,7});
            _monsterID_LevelArr.Add(new int[]{5,7,8});
            _monsterID_LevelArr.Add(new int[]{6,7,9});
            _monsterID_LevelArr.Add(new int[]{1,5,8});
            _monsterID_LevelArr.Add(new int[]{5,10,7});
            _monsterID_LevelArr.Add(new int[]{3,4,8});
            _monsterID_LevelArr.Add(new int[]{10});
            _monsterID_LevelArr.Add(new int[]{3,5,10});
            _monsterID_LevelArr.Add(new int[]{3,5,7});
            _monsterID_LevelArr.Add(new int[]{5,8,10});
            _monsterID_LevelArr.Add(new int[]{2,5,6});
            _monsterID_LevelArr.Add(new int[]{7,8,10});
            _monsterID_LevelArr.Add(new int[]{5,9,10});
            _monsterID_LevelArr.Add(new int[]{18});


            _monsterID_LevelArr.Add(new int[]{2,4});//14
            _monsterID_LevelArr.Add(new int[]{6,8});
            _monsterID_LevelArr.Add(new int[]{4,3});
            _monsterID_LevelArr.Add(new int[]{6,8});
            _monsterID_LevelArr.Add(new int[]{7,2});
            _monsterID_LevelArr.Add(new int[]{3,5});
            _monsterID_LevelArr.Add(new int[]{7,6});
            _monsterID_LevelArr.Add(new int[]{8,5});
            _monsterID_LevelArr.Add(new int[]{9,7});
            _monsterID_LevelArr.Add(new int[]{10,5});
            _monsterID_LevelArr.Add(new int[]{1,4});
            _monsterID_LevelArr.Add(new int[]{2,5});
            _monsterID_LevelArr.Add(new int[]{4,8});
            _monsterID_LevelArr.Add(new int[]{6,10});
            _monsterID_LevelArr.Add(new int[]{5,4});
            _monsterID_LevelArr.Add(new int[]{6,4});
            _monsterID_LevelArr.Add(new int[]{7,9});
            _monsterID_LevelArr.Add(new int[]{8,6});
            _monsterID_LevelArr.Add(new int[]{9,7});
            _monsterID_LevelArr.Add(new int[]{10,6});
            _monsterID_LevelArr.Add(new int[]{2,6});
            _monsterID_LevelArr.Add(new int[]{2,4});
            _monsterID_LevelArr.Add(new int[]{6,8});
            _monsterID_LevelArr.Add(new int[]{4,3});
            _monsterID_LevelArr.Add(new int[]{5,10});
            _monsterID_LevelArr.Add(new int[]{6,5});
            _monsterID_LevelArr.Add(new int[]{5,9});
            _monsterID_LevelArr.Add(new int[]{8,5});
            _monsterID_LevelArr.Add(new int[]{9,3});
            _monsterID_LevelArr.Add(new int[]{10,6});
            _monsterID_LevelArr.Add(new int[]{1,5});
            _monsterID_LevelArr.Add(new int[]{8,6});
            _monsterID_LevelArr.Add(new int[]{7,6});
            _monsterID_LevelArr.Add(new int[]{4,9});
            _monsterID_LevelArr.Add(new int[]{7,4});
            _monsterID_LevelArr.Add(new int[]{10,6});
            _monsterID_LevelArr.Add(new int[]{7,6});
            _monsterID_LevelArr.Add(new int[]{8,3});
            _monsterID_LevelArr.Add(new int[]{9,4});
            _monsterID_LevelArr.Add(new int[]{10,9});
            _monsterID_LevelArr.Add(new int[]{11,18});

            #region originalData
            // Monster counts per group, row-aligned with the id table. Each row needs at least as
            // many entries as the id row it pairs with, because the spawn loops index both by
            // group position.
            _monsterCounts = new List<int[]>();
            _monsterCounts.Add(new int[]{0});//0
            // Row 1 pairs with ids {8,3}: nine monsters of id 8, then one of id 3.
            _monsterCounts.Add(new int[]{9,1});//1
            _monsterCounts.Add(new int[]{5,2,3});//2
            _monsterCounts.Add(new int[]{3,8});
            _monsterCounts.Add(new int[]{2,4,4});
            _monsterCounts.Add(new int[]{5,2,3});//3
            _monsterCounts.Add(new int[]{4,6});
            _monsterCounts.Add(new int[]{4,4,2});
            _monsterCounts.Add(new int[]{6,4});
            _monsterCounts.Add(new int[]{7,3});
            _monsterCounts.Add(new int[]{5,4,1});//4
            _monsterCounts.Add(new int[]{3,3,4});
            _monsterCounts.Add(new int[]{4,2,4});
            _monsterCounts.Add(new int[]{5,5});
            _monsterCounts.Add(new int[]{3,3,4});
            _monsterCounts.Add(new int[]{3,4,3});
            _monsterCounts.Add(new int[]{1});
            _monsterCounts.Add(new int[]{3,3});
            _monsterCounts.Add(new int[]{3,3});
            _monsterCounts.Add(new int[]{3,3});
            _monsterCounts.Add(new int[]{3,3});
            _monsterCounts.Add(new int[]{3,3});
            _monsterCounts.Add(new int[]{4,4});
            _monsterCounts.Add(new int[]{4,4});
            _monsterCounts.Add(new int[]{4,4});
            _monsterCounts.Add(new int[]{4,4});
            _monsterCounts.Add(new int[]{4,4});
            _monsterCounts.Add(new int[]{5,5});
            _monsterCounts.Add(new int[]{5,5});
            _monsterCounts.Add(new int[]{5,5});
            _monsterCounts.Add(new int[]{5,5});
            _monsterCounts.Add(new int[]{5,5});
            _monsterCounts.Add(new int[]{6,6});
            _monsterCounts.Add(new int[]{6,6});
            _monsterCounts.Add(new int[]{6,6});
            _monsterCounts.Add(new int[]{6,6});
            _monsterCounts.Add(new int[]{6,6});
            _monsterCounts.Add(new int[]{1,1});
            //9
            _monsterCounts.Add(new int[]{2,2,2});
            _monsterCounts.Add(new int[]{2,2,2});
            _monsterCounts.Add(new int[]{2,2,2});
            _monsterCounts.Add(new int[]{2,2,2});
            _monsterCounts.Add(new int[]{2,2,2});
            _monsterCounts.Add(new int[]{3,3,3});
            _monsterCounts.Add(new int[]{3,3,3});
            _monsterCounts.Add(new int[]{3,3,3});
            _monsterCounts.Add(new int[]{3,3,3});
            _monsterCounts.Add(new int[]{6,3});
            _monsterCounts.Add(new int[]{4,4,4});//10
            _monsterCounts.Add(new int[]{4,4,4});
            _monsterCounts.Add(new int[]{4,4,4});
            _monsterCounts.Add(new int[]{4,4,4});
            _monsterCounts.Add(new int[]{4,4,4});
            _monsterCounts.Add(new int[]{4,4,4});
            _monsterCounts.Add(new int[]{4,4,4});
            _monsterCounts.Add(new int[]{4,4,4});
            _monsterCounts.Add(new int[]{4,4,4});
            _monsterCounts.Add(new int[]{8,4});
            _monsterCounts.Add(new int[]{5,5,5});//11
            _monsterCounts.Add(new int[]{5,5,5});
            _monsterCounts.Add(new int[]{5,5,5});
            _monsterCounts.Add(new int[]{5,5,5});
            _monsterCounts.Add(new int[]{5,5,5});
            _monsterCounts.Add(new int[]{0,1,0});
            _monsterCounts.Add(new int[]{3,3});
            _monsterCounts.Add(new int[]{3,3});
            _monsterCounts.Add(new int[]{3,3});
            _monsterCounts.Add(new int[]{3,3});
            _monsterCounts.Add(new int[]{3,3,3});
            _monsterCounts.Add(new int[]{3,3,3});
            _monsterCounts.Add(new int[]{3,3,3});
            _monsterCounts.Add(new int[]{3,3,3});
            _monsterCounts.Add(new int[]{3,3,3});
            _monsterCounts.Add(new int[]{4,4,4});
            _monsterCounts.Add(new int[]{4,4,4});
            _monsterCounts.Add(new int[]{4,4,4});
            _monsterCounts.Add(new int[]{4,4,4});
            _monsterCounts.Add(new int[]{4,4,4});
            _monsterCounts.Add(new int[]{5,5,5});
            _monsterCounts.Add(new int[]{5,5,5});
            _monsterCounts.Add(new int[]{5,5,5});
            _monsterCounts.Add(new int[]{5,5,5});
            _monsterCounts.Add(new int[]{5,5,5});
            //13
            _monsterCounts.Add(new int[]{1});
            _monsterCounts.Add(new int[]{6,6,6});
            _monsterCounts.Add(new int[]{6,6,6});
            _monsterCounts.Add(new int[]{6,6,6});
            _monsterCounts.Add(new int[]{6,6,6});
            _monsterCounts.Add(new int[]{6,6,6});
            _monsterCounts.Add(new int[]{6,6,6});
            _monsterCounts.Add(new int[]{7,7,7});
            _monsterCounts.Add(new int[]{7,7,7});
            _monsterCounts.Add(new int[]{7,7,7});
            _monsterCounts.Add(new int[]{7,7,7});

            _monsterCounts.Add(new int[]{1});
            _monsterCounts.Add(new int[]{3,3});
            _monsterCounts.Add(new int[]{3,3});
            _monsterCounts.Add(new int[]{3,3});
            _monsterCounts.Add(new int[]{3,3});
            _monsterCounts.Add(new int[]{3,4});
            _monsterCounts.Add(new int[]{3,3,3});
            _monsterCounts.Add(new int[]{3,3,3});
            _monsterCounts.Add(new int[]{3,3,3});
            _monsterCounts.Add(new int[]{3,3,3});
            _monsterCounts.Add(new int[]{4,4,5});
            _monsterCounts.Add(new int[]{4,4,4});
            _monsterCounts.Add(new int[]{4,4,4});
            _monsterCounts.Add(new int[]{4,4,4});
            _monsterCounts.Add(new int[]{4,4,4});
            _monsterCounts.Add(new int[]{5,5,6});
            _monsterCounts.Add(new int[]{5,5,5});
            _monsterCounts.Add(new int[]{5,5,5});
            _monsterCounts.Add(new int[]{5,5,5});
            _monsterCounts.Add(new int[]{5,5,5});
            _monsterCounts.Add(new int[]{1});
            _monsterCounts.Add(new int[]{6,6,6});
            _monsterCounts.Add(new int[]{6,6,6});
            _monsterCounts.Add(new int[]{6,6,6});
            _monsterCounts.Add(new int[]{6,6,6});
            _monsterCounts.Add(new int[]{6,6,5});
            _monsterCounts.Add(new int[]{7,7,7});
            _monsterCounts.Add(new int[]{7,7,7});
            _monsterCounts.Add(new int[]{7,7,7});
            _monsterCounts.Add(new int[]{7,7,7});
            _monsterCounts.Add(new int[]{8,8,9});
            _monsterCounts.Add(new int[]{1});
            _monsterCounts.Add(new int[]{2,10});
            _monsterCounts.Add(new int[]{4,8});
            _monsterCounts.Add(new int[]{6,6});
            _monsterCounts.Add(new int[]{4,4,4});
            _monsterCounts.Add(new int[]{6,6});
            _monsterCounts.Add(new int[]{2,6,4});
            _monsterCounts.Add(new int[]{4,8});
            _monsterCounts.Add(new int[]{4,4,4});
            _monsterCounts.Add(new int[]{4,4,4});
            _monsterCounts.Add(new int[]{2,6,4});
            _monsterCounts.Add(new int[]{2,8});
            _monsterCounts.Add(new int[]{4,4,4});
            _monsterCounts.Add(new int[]{6,6});
            _monsterCounts.Add(new int[]{6,4,2});
            _monsterCounts.Add(new int[]{4,4,4});
            _monsterCounts.Add(new int[]{12});
            _monsterCounts.Add(new int[]{4,4,4});
            _monsterCounts.Add(new int[]{4,4,4});
            _monsterCounts.Add(new int[]{6,6});
            _monsterCounts.Add(new int[]{6,6});
            _monsterCounts.Add(new int[]{4,8});
            _monsterCounts.Add(new int[]{4,4,4});
            _monsterCounts.Add(new int[]{4,4,4});
            _monsterCounts.Add(new int[]{4,4,4});
            _monsterCounts.Add(new int[]{4,6,2});
            _monsterCounts.Add(new int[]{4,4,4});
            _monsterCounts.Add(new int[]{4,4,4});
            _monsterCounts.Add(new int[]{4,4,4});
            _monsterCounts.Add(new int[]{10});
            _monsterCounts.Add(new int[]{2,4,6});
            _monsterCounts.Add(new int[]{6,6,6});
            _monsterCounts.Add(new int[]{6,6,6});
            _monsterCounts.Add(new int[]{6,6,6});
            _monsterCounts.Add(new int[]{6,6,6});
            _monsterCounts.Add(new int[]{6,6,6});
            _monsterCounts.Add(new int[]{1});
            _monsterCounts.Add(new int[]{4,4});
            _monsterCounts.Add(new int[]{4,4});
            _monsterCounts.Add(new int[]{4,4});
            _monsterCounts.Add(new int[]{4,4});
            _monsterCounts.Add(new int[]{4,4});
            _monsterCounts.Add(new int[]{5,5});
            _monsterCounts.Add(new int[]{5,5});
            _monsterCounts.Add(new int[]{5,5});
            _monsterCounts.Add(new int[]{5,5});
            _monsterCounts.Add(new int[]{5,5});

            _monsterCounts.Add(new int[]{6,6});
            _monsterCounts.Add(new int[]{6,6});
            _monsterCounts.Add(new int[]{6,6});
            _monsterCounts.Add(new int[]{6,6});
            _monsterCounts.Add(new int[]{6,6});
            _monsterCounts.Add(new int[]{7,7});
            _monsterCounts.Add(new int[]{7,7});
            _monsterCounts.Add(new int[]{7,7});
            _monsterCounts.Add(new int[]{7,7});
            _monsterCounts.Add(new int[]{7,7});
            _monsterCounts.Add(new int[]{8,8});
            _monsterCounts.Add(new int[]{8,8});
            _monsterCounts.Add(new int[]{8,8});
            _monsterCounts.Add(new int[]{8,8});
            _monsterCounts.Add(new int[]{8,8});
            _monsterCounts.Add(new int[]{9,9});
            _monsterCounts.Add(new int[]{9,9});
            _monsterCounts.Add(new int[]{9,9});
            _monsterCounts.Add(new int[]{9,9});
            _monsterCounts.Add(new int[]{9,9});//17
            _monsterCounts.Add(new int[]{10,10});
            _monsterCounts.Add(new int[]{10,10});
            _monsterCounts.Add(new int[]{10,10});
            _monsterCounts.Add(new int[]{10,10});
            _monsterCounts.Add(new int[]{10,10});

            _monsterCounts.Add(new int[]{12,12});
            _monsterCounts.Add(new int[]{12,12});
            _monsterCounts.Add(new int[]{12,12});
            _monsterCounts.Add(new int[]{12,12});
            _monsterCounts.Add(new int[]{12,12});

            _monsterCounts.Add(new int[]{1,1});

            //line
            _monsterLines = new List<int[]>();
            // Run line per group, row-aligned with the id table. Rows whose values are all equal
            // take the single-sequence release. Rows such as {1,2} send each group along its own
            // line and release the groups in parallel.
            _monsterLines.Add(new int[]{0});//0
            _monsterLines.Add(new int[]{1,1});//1
            _monsterLines.Add(new int[]{1,1,1});//2
            _monsterLines.Add(new int[]{1,1});
            _monsterLines.Add(new int[]{1,1,1});
            _monsterLines.Add(new int[]{1,1,1});//3
            _monsterLines.Add(new int[]{1,1});
            _monsterLines.Add(new int[]{1,1,1});
            _monsterLines.Add(new int[]{1,1});
            _monsterLines.Add(new int[]{1,1});
            _monsterLines.Add(new int[]{1,1,1});//4
            _monsterLines.Add(new int[]{1,1,1});
            _monsterLines.Add(new int[]{1,1,1});
            _monsterLines.Add(new int[]{1,1});
            _monsterLines.Add(new int[]{1,1,1});
            _monsterLines.Add(new int[]{1,1,1});
            _monsterLines.Add(new int[]{1});
            _monsterLines.Add(new int[]{1,2});
            _monsterLines.Add(new int[]{1,2});
            _monsterLines.Add(new int[]{1,2});
            _monsterLines.Add(new int[]{1,2});
            _monsterLines.Add(new int[]{1,2});
            _monsterLines.Add(new int[]{1,2});
            _monsterLines.Add(new int[]{1,2});
            _monsterLines.Add(new int[]{1,2});
            _monsterLines.Add(new int[]{1,2});
            _monsterLines.Add(new int[]{1,2});
            _monsterLines.Add(new int[]{1,2});
            _monsterLines.Add(new int[]{1,2});
            _monsterLines.Add(new int[]{1,2});
            _monsterLines.Add(new int[]{1,2});
            _monsterLines.Add(new int[]{1,2});
            _monsterLines.Add(new int[]{1,2});
            _monsterLines.Add(new int[]{1,2});
            _monsterLines.Add(new int[]{1,2});
            _monsterLines.Add(new int[]{1,2});
            _monsterLines.Add(new int[]{1,2});
            _monsterLines.Add(new int[]{1,2});

            _monsterLines.Add(new int[]{1,2,3});
            _monsterLines.Add(new int[]{1,2,3});
            _monsterLines.Add(new int[]{1,2,3});
            _monsterLines.Add(new int[]{1,2,3});
            _monsterLines.Add(new int[]{1,2,3});
            _monsterLines.Add(new int[]{1,2,3});
            _monsterLines.Add(new int[]{1,2,3});
            _monsterLines.Add(new int[]{1,2,3});
            _monsterLines.Add(new int[]{1,2,3});
            _monsterLines.Add(new int[]{1,2});
            _monsterLines.Add(new int[]{1,2,3});
            _monsterLines.Add(new int[]{1,2,3});
            _monsterLines.Add(new int[]{1,2,3});
            _monsterLines.Add(new int[]{1,2,3});
            _monsterLines.Add(new int[]{1,2,3});
            _monsterLines.Add(new int[]{1,2,3});
            _monsterLines.Add(new int[]{1,2,3});
            _monsterLines.Add(new int[]{1,2,3});
            _monsterLines.Add(new int[]{1,2,3});

            _monsterLines.Add(new int[]{1,2});
            _monsterLines.Add(new int[]{1,2,3});
            _monsterLines.Add(new int[]{1,2,3});
            _monsterLines.Add(new int[]{1,2,3});
            _monsterLines.Add(new int[]{1,2,3});
            _monsterLines.Add(new int[]{1,2,3});
            _monsterLines.Add(new int[]{1,2,3});

            _monsterLines.Add(new int[]{1,1});
            _monsterLines.Add(new int[]{1,1});
            _monsterLines.Add(new int[]{1,1});
            _monsterLines.Add(new int[]{1,1});
            _monsterLines.Add(new int[]{1,1,1});
            _monsterLines.Add(new int[]{1,1,1});
            _monsterLines.Add(new int[]{1,1,1});
            _monsterLines.Add(new int[]{1,1,1});
            _monsterLines.Add(new int[]{1,1,1});
            _monsterLines.Add(new int[]{1,1,1});
            _monsterLines.Add(new int[]{1,1,1});
            _monsterLines.Add(new int[]{1,1,1});
            _monsterLines.Add(new int[]{1,1,1});
            _monsterLines.Add(new int[]{1,1,1});
            _monsterLines.Add(new int[]{1,1,1});
            _monsterLines.Add(new int[]{1,1,1});
            _monsterLines.Add(new int[]{1,1,1});
            _monsterLines.Add(new int[]{1,1,1});
            _monsterLines.Add(new int[]{1,1,1});
            _monsterLines.Add(new int[]{1});
            _monsterLines.Add(new int[]{1,1,1});
            _monsterLines.Add(new int[]{1,1,1});
            _monsterLines.Add(new int[]{1,1,1});
            _monsterLines.Add(new int[]{1,1,1});
            _monsterLines.Add(new int[]{1,1,1});
            _monsterLines.Add(new int[]{1,1,1});
            _monsterLines.Add(new int[]{1,1,1});
            _monsterLines.Add(new int[]{1,1,1});
            _monsterLines.Add(new int[]{1,1,1});
            _monsterLines.Add(new int[]{1,1,1});
            _monsterLines.Add(new int[]{1});
            _monsterLines.Add(new int[]{1,1});
            _monsterLines.Add(new int[]{1,1});
            _monsterLines.Add(new int[]{1,1});
            _monsterLines.Add(new int[]{1,1});
            _monsterLines.Add(new int[]{1,1});
            _monsterLines.Add(new int[]{1,1,1});
            _monsterLines.Add(new int[]{1,1,1});
            _monsterLines.Add(new int[]{1,1,1});
            _monsterLines.Add(new int[]{1,1,1});
            _monsterLines.Add(new int[]{1,1,1});
            _monsterLines.Add(new int[]{1,1,1});
            _monsterLines.Add(new int[]{1,1,1});
            _monsterLines.Add(new int[]{1,1,1});
            _monsterLines.Add(new int[]{1,1,1});
            _monsterLines.Add(new int[]{1,1,1});
            _monsterLines.Add(new int[]{1,1,1});
            _monsterLines.Add(new int[]{1,1,1});
            _monsterLines.Add(new int[]{1,1,1});
            _monsterLines.Add(new int[]{1,1,1});
            _monsterLines.Add(new int[]{1});
            _monsterLines.Add(new int[]{1,1,1});
            _monsterLines.Add(new int[]{1,1,1});
            _monsterLines.Add(new int[]{1,1,1});
            _monsterLines.Add(new int[]{1,1,1});
            _monsterLines.Add(new int[]{1,1,1});
            _monsterLines.Add(new int[]{1,1,1});
            _monsterLines.Add(new int[]{1,1,1});
            _monsterLines.Add(new int[]{1,1,1});
            _monsterLines.Add(new int[]{1,1,1});
            _monsterLines.Add(new int[]{1,1,1});
            _monsterLines.Add(new int[]{1});
            _monsterLines.Add(new int[]{1,1});
            _monsterLines.Add(new int[]{1,1});
            _monsterLines.Add(new int[]{1,1});
            _monsterLines.Add(new int[]{1,1,1});
            _monsterLines.Add(new int[]{1,1});
            _monsterLines.Add(new int[]{1,1,1});
            _monsterLines.Add(new int[]{1,1});
            _monsterLines.Add(new int[]{1,1,1});
            _monsterLines.Add(new int[]{1,1,1});
            _monsterLines.Add(new int[]{1,1,1});
            _monsterLines.Add(new int[]{1,1});
            _monsterLines.Add(new int[]{1,1,1});
            _monsterLines.Add(new int[]{1,1});
            _monsterLines.Add(new int[]{1,1,1});
            _monsterLines.Add(new int[]{1,1,1});
            _monsterLines.Add(new int[]{1});
            _monsterLines.Add(new int[]{1,1,1});
            _monsterLines.Add(new int[]{1,1,1});
            _monsterLines.Add(new int[]{1,1});
            _monsterLines.Add(new int[]{1,1});
            _monsterLines.Add(new int[]{1,1});
            _monsterLines.Add(new int[]{1,1,1});
            _monsterLines.Add(new int[]{1,1,1});
            _monsterLines.Add(new int[]{1,1,1});
            _monsterLines.Add(new int[]{1,1,1});
            _monsterLines.Add(new int[]{1,1,1});
            _monsterLines.Add(new int[]{1,1,1});
            _monsterLines.Add(new int[]{1,1,1});
            _monsterLines.Add(new int[]{1});
            _monsterLines.Add(new int[]{1,1,1});
            _monsterLines.Add(new int[]{1,1,1});
            _monsterLines.Add(new int[]{1,1,1});
            _monsterLines.Add(new int[]{1,1,1});
            _monsterLines.Add(new int[]{1,1,1});
            _monsterLines.Add(new int[]{1,1,1});
            _monsterLines.Add(new int[]{1});
            _monsterLines.Add(new int[]{1,2});
            _monsterLines.Add(new int[]{1,2});
            _monsterLines.Add(new int[]{1,2});
            _monsterLines.Add(new int[]{1,2});
            _monsterLines.Add(new int[]{1,2});
            _monsterLines.Add(new int[]{1,2});
            _monsterLines.Add(new int[]{1,2});
            _monsterLines.Add(new int[]{1,2});
            _monsterLines.Add(new int[]{1,2});
            _monsterLines.Add(new int[]{1,2});
            _monsterLines.Add(new int[]{1,2});
            _monsterLines.Add(new int[]{1,2});
            _monsterLines.Add(new int[]{1,2});
            _monsterLines.Add(new int[]{1,2});
            _monsterLines.Add(new int[]{1,2});
            _monsterLines.Add(new int[]{1,2});
            _monsterLines.Add(new int[]{1,2});
            _monsterLines.Add(new int[]{1,2});
            _monsterLines.Add(new int[]{1,2});
            _monsterLines.Add(new int[]{1,2});
            _monsterLines.Add(new int[]{1,2});
            _monsterLines.Add(new int[]{1,2});
            _monsterLines.Add(new int[]{1,2});
            _monsterLines.Add(new int[]{1,2});//26
            _monsterLines.Add(new int[]{1,2});
            _monsterLines.Add(new int[]{1,2});
            _monsterLines.Add(new int[]{1,2});
            _monsterLines.Add(new int[]{1,2});
            _monsterLines.Add(new int[]{1,2});//31
            _monsterLines.Add(new int[]{1,2});
            _monsterLines.Add(new int[]{1,2});
            _monsterLines.Add(new int[]{1,2});
            _monsterLines.Add(new int[]{1,2});
            _monsterLines.Add(new int[]{1,2});
            _monsterLines.Add(new int[]{1,2});
            _monsterLines.Add(new int[]{1,2});
            _monsterLines.Add(new int[]{1,2});
            _monsterLines.Add(new int[]{1,2});
            _monsterLines.Add(new int[]{1,2});
            _monsterLines.Add(new int[]{1,2});
            _monsterLines.Add(new int[]{1,2});
            #endregion
        }

        /// <summary>
        /// Builds a wave from a saved id list instead of the id table; this constructor is used on
        /// resume. Counts and lines still come from table row id + monLevel, and the spawn loops
        /// index them by the positions of the saved ids.
        /// </summary>
        public GeneralLevel(Vector2 levelNoLv, int[] resumeID) : this()
        {
            id = (int)levelNoLv.x;
            monLevel = (int)levelNoLv.y;

            monsterID = resumeID;
            // monsterCount is this instance's own table array and is used up during spawning.
            // resumeMCount gets an independent copy so releases can be tracked separately.
            monsterCount = _monsterCounts[id + monLevel];
            resumeMCount = new int[monsterCount.Length];
            monsterCount.CopyTo(resumeMCount,0);

            monsterLine = _monsterLines[id + monLevel];

            // Counts runs of equal consecutive line values. The starting value of -1 makes sure
            // the first value is counted.
            int tMulLine = -1;
            foreach (int i in monsterLine)
            {
                if (i != tMulLine)
                {
                    tMulLine = i;
                    mulLineSpawn++;
                }
            }
             
            // Starts zero-filled. The material pass fills it before any monster of the wave is
            // created.
            manager = new int[monsterID.Length];
        }

        /// <summary>
        /// Builds wave levelNoLv.x of the map whose table offset is levelNoLv.y. For map 9 wave 1,
        /// (1,16) reads row 17 of all three tables.
        /// </summary>
        public GeneralLevel(Vector2 levelNoLv) : this()
        {
            id = (int)levelNoLv.x;
            monLevel = (int)levelNoLv.y;

            monsterID = _monsterID_LevelArr[id + monLevel];
            monsterCount = _monsterCounts[id + monLevel];
            resumeMCount = new int[monsterCount.Length];
            monsterCount.CopyTo(resumeMCount, 0);

            monsterLine = _monsterLines[id + monLevel];

            int tMulLine = -1;
            foreach (int i in monsterLine)
            {
                if (i != tMulLine)
                {
                    tMulLine = i;
                    mulLineSpawn++;
                }
            }

            manager = new int[monsterID.Length];
        }
    }
    #endregion

    #region monsters spawn
    /// <summary>
    /// Wave count per map index, taken from consecutive differences of _monByMapIndex. The result
    /// is one entry shorter than the offset table and entry 0 stays 0. Entry 9 is 37 - 16 = 21.
    /// </summary>
    public static int[] GetTotalLevel()
	{
		int[] tInt = new int[_monByMapIndex.Length - 1];
		for (int i = 1 ; i < tInt.Length ; i++)
			tInt[i] = _monByMapIndex[i+1] - _monByMapIndex[i];
		return tInt;
	}
	/// <summary>
	/// Wave count for one map. Returns 0 when index is at or past the offset table's length.
	/// </summary>
	public static int GetTotalLevelByMapIndex(int index)
	{
		if (index < _monByMapIndex.Length)
		{
			return _monByMapIndex[index+1]-_monByMapIndex[index];
		}else
		{
			return 0;
		}
	}
	
	/// <summary>
	/// Stops the current wave. It sets isStop so pending release loops stop calling ReadyGo, then
	/// moves each remaining monster to layer 0 and calls af.Stop on it. Empty slots are skipped.
	/// </summary>
	public void DisposeMonsters()
	{
		this.isStop = true;
		foreach(MonsterAI mai in gr.monstersAI)
		{
			if(mai!= null)
			{
				mai.gameObject.layer = 0;
				mai.af.Stop();
			}				
		}
	}
	
	/// <summary>
	/// Map index used for the wave count. Setting 0 falls back to GameControl.mapIndex. Either way
	/// gr.gameCtr.totalLevel is recomputed; for example, 9 gives 37 - 16 = 21.
	/// </summary>
	public int Tmp
	{
		get{return tmp;}
		set
		{
			if (value != 0)
			{
				this.tmp = value;
				gr.gameCtr.totalLevel = _monByMapIndex[tmp+1] - _monByMapIndex[tmp];
			}else{
				this.tmp = GameControl.mapIndex;
				gr.gameCtr.totalLevel = _monByMapIndex[GameControl.mapIndex+1] - _monByMapIndex[GameControl.mapIndex];
			}
			
		}
	}
	
	/// <summary>
	/// Starts the next wave. The last-wave check and the progress display compare against
	/// gr.gameCtr.totalLevel, so that value must already be set. After the material pass the
	/// coroutine waits one frame, unloads unreferenced assets, and starts SpawnMonsterInNormalWay
	/// without waiting for it.
	/// </summary>
	public IEnumerator SpawnMonsters()
	{		
		// Cleared while the wave is spawning. The spawn coroutine sets it back once its final
		// release is done.
		gr.gameCtr.isDuringLevel = false;
		
		// nowLevel counts waves from 1, so the first call raises it to 1 and triggers path
		// creation below.
		gr.gameCtr.nowLevel ++;

		// Path objects are created only on the first wave of a map. Later waves keep using the
		// ones made here.
		if(gr.gameCtr.nowLevel ==1)
		{
			switch(GameControl.mapIndex)
			{
			case 1:Instantiate(Resources.Load("Maps/Lujing2"));break;
			case 2:Instantiate(Resources.Load("Maps/Lujing2"));break;
			case 3:Instantiate(Resources.Load("Maps/Lujing2"));break;
			case 4:Instantiate(Resources.Load("Maps/Lujing1"));break;
			case 5:Instantiate(Resources.Load("Maps/Lujing1"));break;
			case 6:Instantiate(Resources.Load("Maps/Lujing1"));break;
			case 7:Instantiate(Resources.Load("Maps/Lujing2"));break;
			case 8:Instantiate(Resources.Load("Maps/Lujing2"));break;
				
			// On these maps one path object is created per non-null entry of
			// gr.warTDNode.mulPoints, named with the entry's 1-based position. A null entry leaves
			// its number unused, so entries {a, null, c} produce objects named "1" and "3".
			case 9:
				for(int pathLine = 0; pathLine < gr.warTDNode.mulPoints.Count; pathLine++)
				{
					if(gr.warTDNode.mulPoints[pathLine]!=null)
					{
						GameObject go = Instantiate(Resources.Load("Maps/Lujing2")) as GameObject;
						go.name = (pathLine+1).ToString();
					}
				}
				break;
			case 10:
				for(int pathLine = 0; pathLine < gr.warTDNode.mulPoints.Count; pathLine++)
				{
					if(gr.warTDNode.mulPoints[pathLine]!=null)
					{
						GameObject go = Instantiate(Resources.Load("Maps/Lujing2")) as GameObject;
						go.name = (pathLine+1).ToString();
					}
				}
				break;
			case 11:Instantiate(Resources.Load("Maps/Lujing2"));break;
			case 12:Instantiate(Resources.Load("Maps/Lujing1"));break;
			case 13:Instantiate(Resources.Load("Maps/Lujing1"));break;
			case 14:
				for(int pathLine = 0; pathLine < gr.warTDNode.mulPoints.Count; pathLine++)
				{
					if(gr.warTDNode.mulPoints[pathLine]!=null)
					{
						GameObject go = Instantiate(Resources.Load("Maps/Lujing2")) as GameObject;
						go.name = (pathLine+1).ToString();
					}
				}
				break;
				
			case 10000:
				Instantiate(Resources.Load("Maps/Lujing2"));
				break;
			}
			
		}
		// On the final wave the localized last-wave texture is put on the prompt, which is then
		// shown. ShowLastWave animates the prompt and then destroys it.
		if (gr.gameCtr.nowLevel == gr.gameCtr.totalLevel)
		{
			GameObject tplastWavePrompt = gr.lastWavePrompt.gameObject;
			// The path is built from Multilingual.Language, so each language needs its own
			// UI/<language>/help/LastWave texture.
			tplastWavePrompt.renderer.sharedMaterial.mainTexture = Resources.Load("UI/"+Multilingual.Language+"/help/LastWave") as Texture;
			tplastWavePrompt.SetActiveRecursively(true);
			StartCoroutine(ShowLastWave(tplastWavePrompt));
		}
		
		gr.uiGame.UpdateGameProgress(gr.gameCtr.nowLevel,gr.gameCtr.totalLevel);
		// The current map's offset goes with the new wave number. Wave 1 on map 9 gives (1,16),
		// which reads table row 17.
		temp = new Vector2(gr.gameCtr.nowLevel,_monByMapIndex[GameControl.mapIndex]);
		
		gl = new GeneralLevel(temp);
		
		#region 初始化Mat
		// Material pass. matUse counts the materials already holding a texture for this wave.
		// Every material first loses its texture, and all but monMat[0] are reset to the grey
		// tint. monMat[0]'s colour is left unchanged, including when a texture is loaded into it.
		int matUse = 0;
		for(int i = 0 ; i < this.monMat.Length ; i++)
		{
			this.monMat[i].mainTexture = null;
			if(i != matUse)
				this.monMat[i].SetColor("_Color", new Color(0.5f,0.5f,0.5f,1));
		}

		// Adjacent groups with equal ids share a material. For map 9 wave 1, with ids {1,3}, group
		// 0 loads monster_1 into monMat[0] and gets number 1. Group 1 differs, so it loads
		// monster_3 into monMat[1] and gets number 2.
		for (int i = 0 ; i < gl.monsterID.Length; i++)
		{
			if (i == 0)
			{
				this.monMat[matUse].mainTexture = Resources.Load("monsters/monster_" + MonsterIDToTexture(gl.monsterID[i])) as Texture2D;
				// Material numbers are 1-based: monMat[0] is number 1.
				gl.manager[i] = 1;
				matUse ++;
				continue;
			}
			// Only the previous group is compared. An id that reappears after a different one
			// falls through to the later branches.
			if (MonsterIDToTexture(gl.monsterID[i]) == MonsterIDToTexture(gl.monsterID[i-1]))
			{
				gl.manager[i] = gl.manager[i-1];
				continue;
			}
			// matUse can only be 1 here, so the literal 2 equals matUse + 1.
			if (MonsterIDToTexture(gl.monsterID[i]) != MonsterIDToTexture(gl.monsterID[i-1]) && matUse < 2)
			{
				this.monMat[matUse].SetColor("_Color", cVsblMonMatColor);
				this.monMat[matUse].mainTexture = Resources.Load("monsters/monster_" + MonsterIDToTexture(gl.monsterID[i])) as Texture2D;

				gl.manager[i] = 2;
				matUse ++;
				continue;
			}
			for (int j = 0; j < i; j++)
			{
				if(MonsterIDToTexture(gl.monsterID[i]) == MonsterIDToTexture(gl.monsterID[j]))
				{
					gl.manager[i] = gl.manager[j];
				}
			}

			// This step is reached with a third or later distinct texture. It writes
			// monMat[matUse] at index 2 or more, so monMat must have at least matUse + 1 elements
			// here.
			this.monMat[matUse].SetColor("_Color", cVsblMonMatColor);
			this.monMat[matUse].mainTexture = Resources.Load("monsters/monster_" + MonsterIDToTexture(gl.monsterID[i])) as Texture2D;
			gl.manager[i] = matUse + 1;
			matUse ++;
		}
        #endregion
        // The textures just removed from the materials are no longer referenced by them, so
        // UnloadUnusedAssets, run a frame later, can free them.
        yield return 0;
        Resources.UnloadUnusedAssets();
        StartCoroutine(SpawnMonsterInNormalWay(gl));
	}
	
	/// <summary>
	/// Grows the banner by 4 scale units per second on every axis until its x scale exceeds 1,
	/// which takes about a quarter second from zero. It then holds the banner for 2 seconds and
	/// destroys it.
	/// </summary>
	private IEnumerator ShowLastWave(GameObject banner)
	{
		Transform bannerTf = banner.transform;
		float speed = 4f;
		while (bannerTf.localScale.x <= 1f)
		{
			bannerTf.localScale += (Vector3.one * speed) * Time.deltaTime;
			yield return 0;
		}
		yield return new WaitForSeconds(2f);
		Destroy(banner);
	}

	/// <summary>
	/// Identity mapping. Texture names are monster_&lt;id&gt;, and two groups share a material only
	/// when their ids are equal.
	/// </summary>
	private int MonsterIDToTexture(int id)
	{
		return id;
	}

    #region 一般流程生成怪物
    /// <summary>
    /// Works in two phases. First, every monster of the wave is instantiated into consecutive
    /// gr.monsters slots starting at 1, one every tpSpawnerTime. Then, after the rest of
    /// gr.gameCtr.spawnTime, monsters are released with ReadyGo, each after its per-id delay.
    /// Single-line waves release in slot order; multi-line waves release each group in its own
    /// coroutine.
    /// </summary>
    private IEnumerator SpawnMonsterInNormalWay(GeneralLevel gl)
    {
        if (gl.mulLineSpawn == 1)
        {
            // Slot 0 of gr.monsters and gr.monstersAI is not filled here, and MonstersToStr
            // likewise starts reading at slot 1.
            int i = 1;
            for (int j = 0; j < gl.monsterID.Length; j++)
            {
                while (gl.monsterCount[j] > 0)
                {
                    yield return new WaitForSeconds(tpSpawnerTime);
                    // Every monster starts at (-20,0,0). Its slot number also becomes the object's
                    // name.
                    gr.monsters[i] = Instantiate(gr.monPrfb[gl.monsterID[j]], new Vector3(-20, 0, 0), Quaternion.identity) as GameObject;
                    gr.monsters[i].name = i.ToString();
                    MonsterAI mai = gr.monsters[i].GetComponent<MonsterAI>();
                    gr.monstersAI[i] = mai;
                    // gl.manager[j] selects the sprite manager that has the number the material
                    // pass gave this group.
                    mai.AddSpriteManager(gr.monSpriteManager[gl.manager[j]]);

                    mai.SetMonsterProperty(gl.monsterID[j]);
                    // Air-type monsters are moved to layer 27; all others keep the prefab's layer.
                    if (mai.mp.monType == MonsterProperty.MonType.air)
                        gr.monsters[i].gameObject.layer = 27;

                    gr.gameCtr.monsterCount++;
                    // Counting monsterCount down is harmless because the array belongs only to
                    // this wave's GeneralLevel.
                    gl.monsterCount[j]--;
                    i++;
                }
            }

            // Waits for whatever remains of spawnTime after the creation delays. With ten monsters
            // i ends at 11, so the wait is spawnTime - 1.1 seconds.
            yield return new WaitForSeconds(gr.gameCtr.spawnTime - i * tpSpawnerTime);
            int tmpI = 0;
            // Releases slots 1 to i-1 in order. Map 8 wave 1 has ids {8,3} and counts {9,1}, so
            // slots 1 to 9 hold id 8 and slot 10 holds id 3, each released 1.5 seconds after the
            // previous one. resumeMCount falls to {0,1}, tmpI moves to group 1, and the counts end
            // at {0,0}.
            for (int j = 1; j < i; j++)
            {
                // The delay comes from the monster's own monsterID, so every release within one
                // group waits the same time.
                float spawnDura = GeneralLevel.spawnDuraByID[gr.monstersAI[j].monsterID];
                yield return new WaitForSeconds(spawnDura);

                gl.resumeMCount[tmpI]--;
                // tmpI walks the groups in spawn order, which on this path is also slot order.
                if (gl.resumeMCount[tmpI] == 0)
                    tmpI++;
                if (!this.isStop)
                    gr.monstersAI[j].ReadyGo();
            }
        }
        else
        {
            // Slot of the first monster in each group. It is used to split the slot range among
            // the per-group release coroutines.
            int[] firstLinMonIndex = new int[gl.monsterID.Length];
            int i = 1;
            for (int j = 0; j < gl.monsterID.Length; j++)
            {
                firstLinMonIndex[j] = i;
                while (gl.monsterCount[j] > 0)
                {
                    yield return new WaitForSeconds(tpSpawnerTime);
                    gr.monsters[i] = Instantiate(gr.monPrfb[gl.monsterID[j]], new Vector3(-20, 0, 0), Quaternion.identity) as GameObject;
                    gr.monsters[i].name = i.ToString();
                    MonsterAI mai = gr.monsters[i].GetComponent<MonsterAI>();
                    gr.monstersAI[i] = mai;
                    mai.AddSpriteManager(gr.monSpriteManager[gl.manager[j]]);

                    // Each monster gets its group's line before SetMonsterProperty is called.
                    mai.SetMonsterRunLine(gl.monsterLine[j]);

                    mai.SetMonsterProperty(gl.monsterID[j]);
                    if (mai.mp.monType == MonsterProperty.MonType.air)
                        gr.monsters[i].gameObject.layer = 27;

                    gr.gameCtr.monsterCount++;
                    gl.monsterCount[j]--;
                    i++;
                }
            }

            // The wait is skipped when creating the monsters already used up spawnTime.
            float spawnTime = gr.gameCtr.spawnTime - i * tpSpawnerTime;
            if (spawnTime > 0)
            {
                yield return new WaitForSeconds(spawnTime);
            }

            // Finds the group whose releases take longest in total; on a tie the earlier group is
            // kept. Map 9 wave 1 has three monsters each of ids 1 and 3, both taking 3 × 1.5 = 4.5
            // seconds, so group 0 is chosen.
            int lastOne = 0;
            float tmpAllClearTime = 0;
            for (int j = 0; j < gl.monsterID.Length; j++)
            {
                // Total release time for this group: remaining count times the per-id delay.
                float releaseTime = gl.resumeMCount[j] * GeneralLevel.spawnDuraByID[gl.monsterID[j]];
                if (tmpAllClearTime < releaseTime)
                {
                    tmpAllClearTime = releaseTime;
                    lastOne = j;
                }
            }

            int tmpl = 0;
            int[] tp;
            // All groups except lastOne are released in parallel, and this loop does not wait for
            // them.
            while (tmpl < gl.monsterID.Length)
            {
                if (lastOne != tmpl)
                {
                    // Passes the slot range [first slot of this group, first slot of the next
                    // group) and the group index. The range ends at i when tmpl + 1 reaches
                    // mulLineSpawn; that check uses mulLineSpawn, not the group count. For map 9
                    // wave 1, group 1 gets {4,7,1}.
                    tp = new int[3] { firstLinMonIndex[tmpl], ((tmpl + 1) < gl.mulLineSpawn)?firstLinMonIndex[tmpl + 1]:i, tmpl };
                    StartCoroutine(SpawnMonsterByLine(tp));
                }
                tmpl++;
            }
            // The longest group is waited on, so isDuringLevel is set only after that group's last
            // release. For map 9 wave 1, group 0 gets {1,4,0}.
            tp = new int[3] { firstLinMonIndex[lastOne], ((lastOne+1) < gl.mulLineSpawn) ? firstLinMonIndex[lastOne+1] : i, lastOne };
            yield return StartCoroutine(SpawnMonsterByLine(tp));
        }
        // Reached after the single-line loop ends, or after the longest group's coroutine ends.
        gr.gameCtr.isDuringLevel = true;
    }

    /// <summary>
    /// Releases slots tp[0] to tp[1]-1. Before each release it waits that monster's per-id delay,
    /// and it lowers gl.resumeMCount[tp[2]] each time. It reads the field gl rather than a
    /// parameter, so it updates whichever wave object is current.
    /// </summary>
    private IEnumerator SpawnMonsterByLine(int[] tp)
    {
        int j = tp[0];
        int i = tp[1];
        int tmpI = tp[2];
        for (; j < i; j++)
        {
            float spawnDura = GeneralLevel.spawnDuraByID[gr.monstersAI[j].monsterID];
            yield return new WaitForSeconds(spawnDura);
            gl.resumeMCount[tmpI]--;
            if (!this.isStop)
                gr.monstersAI[j].ReadyGo();
        }
    }
    #endregion

    /// <summary>
    /// Removes the texture from every monMat element and leaves the tints as they are.
    /// </summary>
    public void ClearMat()
	{
		Material[] tMats = this.monMat;
		for (int i = 0 ; i < tMats.Length ; i ++)
		{
			tMats[i].mainTexture = null;	
		}	
	}

	/// <summary>
	/// Recreates one saved monster in a given slot, at a given position and sprite rotation. It
	/// reads gl.monsterID and gl.manager, so SpawnMonstersFromData must already have rebuilt the
	/// wave.
	/// </summary>
	public MonsterAI SpawnMonsterFromData(int id,Vector3 mPosition,int indexByLevel,Vector3 eulerAn)
	{
		GameObject _go = (GameObject)Instantiate(gr.monPrfb[id],mPosition,Quaternion.identity);
		_go.name = indexByLevel.ToString();
		
		MonsterAI mai = _go.GetComponent<MonsterAI>();
		
		// AddSpriteManager is called once for each group whose id equals id, so an id that is
		// absent from the wave gets no sprite manager.
		for (int i = 0; i < gl.monsterID.Length; i++)
		{
			if(id == gl.monsterID[i])
				mai.AddSpriteManager(gr.monSpriteManager[gl.manager[i]]);
		}
		// Scale depends on the monster's z position through gr.warTDNode.GetScaleByHeroZ and is
		// applied equally on all three axes.
		float scale = gr.warTDNode.GetScaleByHeroZ(_go.transform.position.z);
		_go.transform.localScale = new Vector3(scale,scale,scale);
		
		if (mai.af.spriteTransform != null)
		{
			mai.af.spriteTransform.eulerAngles = eulerAn;
		}
		mai.SetMonsterProperty(id);		
		
		// Writes the saved slot directly. SpawnMonsterResume spawns from nowIndex upward, which
		// lies above every restored slot.
		gr.monstersAI[indexByLevel] = mai;
		gr.monsters[indexByLevel] = _go;
		
		gr.gameCtr.monsterCount ++;
		
		return mai;
	}
	
	/// <summary>
	/// Rebuilds a wave that is being resumed. The wave number stays at nowLevel, the ids and
	/// unreleased counts come from the save, and nowIndex is the first free slot. No path objects
	/// are created and no last-wave prompt is shown here. After the same material pass as
	/// SpawnMonsters, it waits one frame and starts SpawnMonsterResume without waiting for it.
	/// </summary>
	public IEnumerator SpawnMonstersFromData(int[] moncount,int nowIndex,int[] monsterIDs)
	{
		gr.gameCtr.isDuringLevel = false;
		
		// Uses the current nowLevel unchanged, so resuming does not advance the wave.
		temp = new Vector2(gr.gameCtr.nowLevel,_monByMapIndex[GameControl.mapIndex]);			
		gr.uiGame.UpdateGameProgress(gr.gameCtr.nowLevel,gr.gameCtr.totalLevel);
		
		gl = new GeneralLevel(temp,monsterIDs);
		// Replaces the table-based copy with the saved unreleased counts. SpawnMonsterResume
		// creates exactly this many monsters per group.
		gl.resumeMCount = moncount;
		
		int matUse = 0;
		for(int i = 0 ; i < this.monMat.Length ; i++)
		{
			this.monMat[i].mainTexture = null;
			if(i != matUse)
				this.monMat[i].SetColor("_Color", new Color(0.5f,0.5f,0.5f,1));
		}
		
		for (int i = 0 ; i < gl.monsterID.Length; i++)
		{
			if (i == 0)
			{
				this.monMat[matUse].mainTexture = Resources.Load("monsters/monster_" + MonsterIDToTexture(gl.monsterID[i])) as Texture2D;
				gl.manager[i] = 1;
				matUse ++;
				continue;
			}
			if (MonsterIDToTexture(gl.monsterID[i]) == MonsterIDToTexture(gl.monsterID[i-1]))
			{
				gl.manager[i] = gl.manager[i-1];
				continue;
			}
			if (MonsterIDToTexture(gl.monsterID[i]) != MonsterIDToTexture(gl.monsterID[i-1]) && matUse < 2)
			{
				this.monMat[matUse].SetColor("_Color", cVsblMonMatColor);
				this.monMat[matUse].mainTexture = Resources.Load("monsters/monster_" + MonsterIDToTexture(gl.monsterID[i])) as Texture2D;
				gl.manager[i] = 2;
				matUse ++;
				continue;
			}
			for (int j = 0; j < i; j++)
			{
				if(MonsterIDToTexture(gl.monsterID[i]) == MonsterIDToTexture(gl.monsterID[j]))
				{
					gl.manager[i] = gl.manager[j];
				}
			}
			this.monMat[matUse].SetColor("_Color", cVsblMonMatColor);
			this.monMat[matUse].mainTexture = Resources.Load("monsters/monster_" + MonsterIDToTexture(gl.monsterID[i])) as Texture2D;
			gl.manager[i] = matUse + 1;
			matUse ++;
		}

        yield return 0;
        Resources.UnloadUnusedAssets();
        StartCoroutine(SpawnMonsterResume(gl,nowIndex));
	}
	
	/// <summary>
	/// Resume counterpart of SpawnMonsterInNormalWay. Restored monsters already sit in slots below
	/// index, so new ones start at index. Only the monsters still counted in gl.resumeMCount are
	/// created.
	/// </summary>
	private IEnumerator SpawnMonsterResume(GeneralLevel gl,int index)
	{
        if (gl.mulLineSpawn == 1)
        {
            // Spawning uses up this copy, so gl.resumeMCount keeps the counts that the release
            // loop lowers and the save reads.
            int[] resumeCount = new int[gl.resumeMCount.Length];
            gl.resumeMCount.CopyTo(resumeCount, 0);

            int nowIndex = index;
            int i = nowIndex;
            for (int j = 0; j < gl.monsterID.Length; j++)
            {
                while (resumeCount[j] > 0)
                {
                    yield return new WaitForSeconds(tpSpawnerTime);
                    gr.monsters[i] = Instantiate(gr.monPrfb[gl.monsterID[j]], new Vector3(-20, 0, 0), Quaternion.identity) as GameObject;
                    gr.monsters[i].name = i.ToString();
                    MonsterAI mai = gr.monsters[i].GetComponent<MonsterAI>();
                    gr.monstersAI[i] = mai;
                    mai.AddSpriteManager(gr.monSpriteManager[gl.manager[j]]);

                    mai.SetMonsterProperty(gl.monsterID[j]);
                    // On this path each monster also gets its group's line, after
                    // SetMonsterProperty.
                    mai.SetMonsterRunLine(gl.monsterLine[j]);
                    if (mai.mp.monType == MonsterProperty.MonType.air)
                        gr.monsters[i].gameObject.layer = 27;
                    gr.gameCtr.monsterCount++;

                    resumeCount[j]--;
                    i++;
                }
            }
            // The pre-release wait applies only when no living monster was saved (index was 0, so
            // nowIndex is 1). Otherwise release starts straight after spawning.
            if (nowIndex == 1)
                yield return new WaitForSeconds(gr.gameCtr.spawnTime - i * tpSpawnerTime);
            int l = 0;
            // Skips groups that were already fully released, so decrements start at the first
            // group with monsters left. Saved counts {0,3} start at group 1.
            while (l < gl.resumeMCount.Length && gl.resumeMCount[l] == 0)
            {
                l++;
            }
            for (int j = nowIndex; j < i; j++)
            {
                float spawnDura = GeneralLevel.spawnDuraByID[gr.monstersAI[j].monsterID];
                yield return new WaitForSeconds(spawnDura);
                // Here the count is lowered only when the release actually happens.
                if (!isStop)
                {
                    gr.monstersAI[j].ReadyGo();
                    gl.resumeMCount[l]--;

                    if (gl.resumeMCount[l] == 0)
                        l++;
                }
            }
        }
        else
        {
            // Same split as the normal multi-line path, except that slots are counted from
            // nowIndex.
            int[] firstLinMonIndex = new int[gl.monsterID.Length];
            int[] resumeCount = new int[gl.resumeMCount.Length];
            gl.resumeMCount.CopyTo(resumeCount, 0);

            int nowIndex = index;
            int i = nowIndex;
            for (int j = 0; j < gl.monsterID.Length; j++)
            {
                firstLinMonIndex[j] = i;
                while (resumeCount[j] > 0)
                {
                    yield return new WaitForSeconds(tpSpawnerTime);
                    gr.monsters[i] = Instantiate(gr.monPrfb[gl.monsterID[j]], new Vector3(-20, 0, 0), Quaternion.identity) as GameObject;
                    gr.monsters[i].name = i.ToString();
                    MonsterAI mai = gr.monsters[i].GetComponent<MonsterAI>();
                    gr.monstersAI[i] = mai;
                    mai.AddSpriteManager(gr.monSpriteManager[gl.manager[j]]);

                    mai.SetMonsterRunLine(gl.monsterLine[j]);
                    mai.SetMonsterProperty(gl.monsterID[j]);
                    if (mai.mp.monType == MonsterProperty.MonType.air)
                        gr.monsters[i].gameObject.layer = 27;
                    gr.gameCtr.monsterCount++;

                    resumeCount[j]--;
                    i++;
                }
            }
            if (nowIndex == 1)
                yield return new WaitForSeconds(gr.gameCtr.spawnTime - i * tpSpawnerTime);

            int lastOne = 0;
            float tmpAllClearTime = 0;
            for (int j = 0; j < gl.monsterID.Length; j++)
            {
                // Uses the saved remaining counts. A group with nothing left scores 0, and lastOne
                // stays 0 when every group scores 0.
                float releaseTime = gl.resumeMCount[j] * GeneralLevel.spawnDuraByID[gl.monsterID[j]];
                if (tmpAllClearTime < releaseTime)
                {
                    tmpAllClearTime = releaseTime;
                    lastOne = j;
                }
            }

            int tmpl = 0;
            int[] tp;
            while (tmpl < gl.monsterID.Length)
            {
                if (lastOne != tmpl)
                {
                    tp = new int[3] { firstLinMonIndex[tmpl], ((tmpl + 1) < gl.mulLineSpawn) ? firstLinMonIndex[tmpl + 1] : i, tmpl };
                    StartCoroutine(SpawnMonsterByLine(tp));
                }
                tmpl++;
            }
            tp = new int[3] { firstLinMonIndex[lastOne], ((lastOne + 1) < gl.mulLineSpawn) ? firstLinMonIndex[lastOne + 1] : i, lastOne };
            yield return StartCoroutine(SpawnMonsterByLine(tp));
        }
		gr.gameCtr.isDuringLevel = true;
	}
	#endregion
	
	
	
	#region save
	
	/// <summary>
	/// Serializes each living, released monster (hp above 0 and isGo) as one ';'-terminated record
	/// of 16 '|'-separated fields, in the order ResumeMonsters parses them: position, id, hp, skill
	/// flag, escTime, zsHpPer, zsHp, eTime, hpPer, slowDownTime, slowDownPer, usedSkillProcess,
	/// slot index, Curpoint, sprite Euler angles and runInLine. index comes back as 0 when no
	/// monster qualifies.
	/// </summary>
	public string MonstersToStr(out int index)
	{
		index = 0;
		string monstersInfo = string.Empty;
		List<int> freeSlots = new List<int>();
		// Starts at slot 1, the first slot the spawners fill.
		for(int i = 1; i < gr.monstersAI.Length ; i++)
		{
			MonsterAI mai = gr.monstersAI[i];
			
			// Monsters not yet released (isGo false) are left out and their slots join freeSlots.
			// They are still counted in gl.resumeMCount, which the spawn record saves.
			if(mai!=null && mai.mp.hp > 0 && mai.isGo)
			{
				// Vectors are written as x,y,z, which ResumeMonsters splits on ','.
				monstersInfo += mai.thisTransform.position.x+","+mai.thisTransform.position.y+","+mai.thisTransform.position.z+"|";
							
				monstersInfo += mai.monsterID+"|";
				monstersInfo += mai.mp.hp+"|";
				// The boolean is stored as "1" or "0".
				monstersInfo += (mai.usedSkill? "1":"0")+"|";
				monstersInfo += mai.escTime+"|";
				monstersInfo += mai.zsHpPer+"|";
				monstersInfo += mai.zsHp+"|";
				monstersInfo += mai.eTime+"|";
				monstersInfo += mai.hpPer+"|";
				monstersInfo += mai.mp.slowDownTime+"|";
				monstersInfo += mai.mp.slowDownPer+"|";
				monstersInfo += mai.usedSkillProcess+"|";
				// Compacts saved slots. Indices of dead or absent monsters are queued in freeSlots,
				// and the next living monster takes the oldest queued slot. For example, if slot 1
				// is empty and slot 2 is alive, the monster from slot 2 is saved with index 1. The
				// last index written is returned through out so the spawn record can continue
				// after it.
				if(freeSlots.Count > 0)
				{
					if(index < freeSlots[0])
					{
						index = freeSlots[0];
						freeSlots.RemoveAt(0);
					}
				}else
				{
					index = i;
				}
				monstersInfo += index+"|";
				monstersInfo += mai.af.Curpoint+"|";
				monstersInfo += mai.af.spriteTransform.eulerAngles.x+","+mai.af.spriteTransform.eulerAngles.y+","+mai.af.spriteTransform.eulerAngles.z+"|";
				// runInLine closes the record with ';', so records split on ';' and fields split
				// on '|'.
				monstersInfo += mai.runInLine+";";
			}else
			{
				freeSlots.Add(i);
			}
			
		}
		
		return monstersInfo;
	}
	/// <summary>
	/// Builds the spawn record: unreleased counts, ';', ids, ';', next free slot. resumeMCount
	/// {2,0}, ids {8,3} and index 10 give "2,0;8,3;11". Returns an empty string when there is no
	/// wave.
	/// </summary>
	public string SpawnToStr(int index)
	{
		string ss = string.Empty;
		if (gl != null)
		{
			for (int i = 0; i < gl.resumeMCount.Length; i++)
			{
				ss += gl.resumeMCount[i];
				if(i!=gl.resumeMCount.Length-1)
					ss += ",";
			}
			ss += ";";
			for (int i = 0 ; i < gl.monsterID.Length ; i ++)
			{
				ss += gl.monsterID[i];
				if (i != gl.monsterID.Length - 1)
					ss += ",";
			}
			ss += ";";
			// Stored as one past the last slot written; it becomes nowIndex on resume.
			ss += (index+1);
			
		}
		
		return ss;
	}
	
	/// <summary>
	/// Reads the spawn record and deletes its key straight away, so a save is resumed only once.
	/// The split parts are counts, ids and next slot.
	/// </summary>
	public string[] ResolveSpawn()
	{
		string spawnInfo = PlayerPrefs.GetString(DataDictionary.gameKey+"_"+GameControl.GetStringKeyByMode()+"_Spawn");
		PlayerPrefs.DeleteKey(DataDictionary.gameKey+"_"+GameControl.GetStringKeyByMode()+"_Spawn");
		return spawnInfo.Split(';');
	}
	/// <summary>
	/// Reads and deletes the monsters key in the same way. Returns null when the stored string is
	/// null or empty, which ResumeMonsters treats as no saved monsters. Because each record ends
	/// with ';', the last element of the split is empty.
	/// </summary>
	public string[] ResolveMonstersInfo()
	{		
		string monstersInfo = PlayerPrefs.GetString(DataDictionary.gameKey+"_"+GameControl.GetStringKeyByMode()+"_Monsters");		
		PlayerPrefs.DeleteKey(DataDictionary.gameKey+"_"+GameControl.GetStringKeyByMode()+"_Monsters");
		if(monstersInfo != null && monstersInfo != string.Empty)
		{
			return monstersInfo.Split(';');
		}
		return null;
	}
	
	/// <summary>
	/// 还原怪物
	/// </summary>
	/// <returns></returns>
	public IEnumerator ResumeMonsters()
	{
		
		// Whether monsters were saved decides the branch. With saved monsters, the wave is rebuilt
		// and waited for, and then each monster is recreated in its saved slot. Without them, only
		// the unreleased rest of the wave is spawned.
		string[] monstersInfos = ResolveMonstersInfo();
		
		if(monstersInfos != null)
		{
			// Declared outside the loop, so a record with fewer than 16 fields reuses the previous
			// record's line, or 0 for the first record.
			int runInLine = 0;
			
			string[] spawnInfos = ResolveSpawn();
			
			// Field 0 of the spawn record holds the unreleased count per group, and field 1 holds
			// the ids.
			string[] tempResumeCount = spawnInfos[0].Split(',');
			int[] monsterCount = new int[tempResumeCount.Length];
			for(int j = 0 ;j < monsterCount.Length;j++)
			{
				monsterCount[j] = int.Parse(tempResumeCount[j]);
			}
			
			string[] tempMonsterID = spawnInfos[1].Split(',');
			int[] monsterIDs = new int[tempMonsterID.Length];
			for(int j = 0 ;j < monsterIDs.Length;j++)
			{
				monsterIDs[j] = int.Parse(tempMonsterID[j]);
			}
			// Next free slot, saved as the last written index plus one. Newly spawned monsters
			// start here, above every restored slot, because the indices MonstersToStr writes only
			// increase.
			int nowIndex = int.Parse(spawnInfos[2]);
			
			// Waited on so that gl, gl.manager and the materials are ready before
			// SpawnMonsterFromData reads them. It returns after one frame, while
			// SpawnMonsterResume keeps spawning on its own.
			yield return StartCoroutine(SpawnMonstersFromData(monsterCount, nowIndex, monsterIDs));
			
			// Stops one short to skip the empty element after the final ';'.
			for(int i = 0 ; i < monstersInfos.Length-1; i++)
			{
				string[] monsterInfo = monstersInfos[i].Split('|');
				
				string[] tempV3 = monsterInfo[0].Split(',');
				Vector3 monsterV3 = new Vector3(float.Parse(tempV3[0]),float.Parse(tempV3[1]),float.Parse(tempV3[2]));
				
				int monsterID = int.Parse(monsterInfo[1]);
				int hp = int.Parse(monsterInfo[2]);
				// Any text other than "1" restores as false.
				bool usedSkill = monsterInfo[3]=="1";
				float escTime = float.Parse(monsterInfo[4]);
				float zsHpPer = float.Parse(monsterInfo[5]);
				float zsHp = float.Parse(monsterInfo[6]);
				float eTime = float.Parse(monsterInfo[7]);
				float hpPer = float.Parse(monsterInfo[8]);
				float slowDownTime = float.Parse(monsterInfo[9]);
				float slowDownPer = float.Parse(monsterInfo[10]);
				int usedSkillProcess = int.Parse(monsterInfo[11]);			
				// Saved slot. The restored monster goes back into gr.monsters and gr.monstersAI at
				// this index.
				int index = int.Parse(monsterInfo[12]);
				int curpoint = int.Parse(monsterInfo[13]);
				tempV3 = monsterInfo[14].Split(',');
				
				// Field 15 is read only when the record has it.
				if(monsterInfo.Length >= 16)
				{
					runInLine = int.Parse(monsterInfo[15]);
				}
				
				
				
				Vector3 monsterEuler = new Vector3(float.Parse(tempV3[0]),float.Parse(tempV3[1]),float.Parse(tempV3[2]));
				
				// Places the monster in its saved slot, at its saved position and sprite rotation,
				// before the fields below overwrite the state that SetMonsterProperty gave it.
				MonsterAI mai = SpawnMonsterFromData(monsterID,monsterV3,index,monsterEuler);
				
				mai.mp.hp = hp;
				mai.usedSkill = usedSkill;
				mai.escTime = escTime;
				mai.zsHpPer = zsHpPer;
				mai.zsHp = zsHp;
				mai.eTime = eTime;
				mai.hpPer = hpPer;
				mai.mp.slowDownTime = slowDownTime;
				mai.mp.slowDownPer = slowDownPer;
				mai.usedSkillProcess = usedSkillProcess;
				
				mai.SetMonsterRunLine(runInLine);
				// ReadyGo receives the saved Curpoint, so the monster is released in the same call
				// that restores it.
				mai.ReadyGo(curpoint);
			}
		}else
		{
			
			
			string[] spawnInfos = ResolveSpawn();
			
			string[] tempResumeCount = spawnInfos[0].Split(',');
			int[] monsterCount = new int[tempResumeCount.Length];
			for(int j = 0 ;j < monsterCount.Length;j++)
			{
				monsterCount[j] = int.Parse(tempResumeCount[j]);
			}
			
			string[] tempMonsterID = spawnInfos[1].Split(',');
			int[] monsterIDs = new int[tempMonsterID.Length];
			for(int j = 0 ;j < monsterIDs.Length;j++)
			{
				monsterIDs[j] = int.Parse(tempMonsterID[j]);
			}
			
			
			// Not waited on, so gameStatus below is set while the wave is still being rebuilt.
			StartCoroutine(SpawnMonstersFromData(monsterCount,int.Parse(spawnInfos[2]),monsterIDs));
		}
		
		// Set on both branches. In the saved-monsters branch this happens only after every saved
		// monster is restored.
		GameControl.gameStatus = 1;
	}
	/// <summary>
	/// 还原怪物
	/// </summary>
	public void ResumeMonster()
	{
		StartCoroutine(ResumeMonsters());
	}
	/// <summary>
	/// 删除怪物信息
	/// </summary>
	public void DeleteMonsterInfoNormal(string key)
	{		
		// Keys have the form key_mode_Monsters and key_mode_Spawn, with mode taken from
		// GameControl.GetStringKeyByMode; these match the keys that the save and resolve methods
		// use.
		PlayerPrefs.DeleteKey(key+"_"+GameControl.GetStringKeyByMode()+"_Monsters");
		PlayerPrefs.DeleteKey(key+"_"+GameControl.GetStringKeyByMode()+"_Spawn");		
	}
	/// <summary>
	/// 普通保存怪物
	/// </summary>
	public void SaveMonsterInfoNormal()
	{
		
		DeleteMonsterInfoNormal(DataDictionary.gameKey);
		
		int index = 0;
		// Monsters are serialized first because the spawn record stores the last slot they used
		// plus one.
		string monstersInfo = MonstersToStr(out index);
		string spawnInfo = SpawnToStr(index);
		
		// An empty monsters string is stored as it is, and ResolveMonstersInfo reads it back as no
		// saved monsters.
		PlayerPrefs.SetString(DataDictionary.gameKey+"_"+GameControl.GetStringKeyByMode()+"_Monsters",monstersInfo);
		PlayerPrefs.SetString(DataDictionary.gameKey+"_"+GameControl.GetStringKeyByMode()+"_Spawn",spawnInfo);
	}
	/// <summary>
	/// 无尽保存怪物
	/// </summary>
	public void SaveMonsterInfoEndless()
	{
		
	}
	#endregion
}
