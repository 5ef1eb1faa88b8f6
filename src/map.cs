/*
 * Builds each stage's course along +z from pooled prefabs and keeps every spawned piece in one
 * list so it can be cleared. reset despawns everything, restarts the trap schedule and calls
 * generate, which derives goal distance, checkpoint spacing and strength, camera speed and trap
 * spacing from GameManager's bestStage, sizes the floor and goal walls, then builds the first
 * slice. Each makeMap call adds one 10-unit slice, advancing make_z and make_i, until the slice
 * end passes the goal and the goal box is placed. getStackPos reads the existing map by raycast so
 * new pieces stack on what is there.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using Ez.Pooly;

public class map : MonoBehaviour {

	public static map instance;
	
	public Transform bottom;
	public Transform[] ar_goalWall;
	
	public Transform pre_mountain;
	public Transform pre_box;
	public Transform pre_gene;
	public Transform pre_wall;
	public Transform pre_checkPoint;
	public Transform pre_goalBox;

	public Transform pre_fallTrap;
	public Transform pre_rollTrap;

	public LayerMask layer_map;

	public GameObject bottom_skin;
	
	/// <summary>
	/// Every spawned piece, including null entries from spawns that were skipped.
	/// </summary>
	List<Transform> ar_obj = new List<Transform>();
	
	public float make_z = 8;
	
	/// <summary>
	/// Count of slices built; drives checkpoint spacing, the special slices on stages 2 and 3, and
	/// mesh choice.
	/// </summary>
	int make_i = 0;
	
	/// <summary>
	/// Rows stop this far short of a slice's end or the goal, and checkpoints sit this far before
	/// make_z.
	/// </summary>
	float	endMargin = 3f;
	
	float	makeGapZ = 10;

	float	goalMargin = 55f;

	bool	makeAll = false;

	public float goal = 0;
	
	float	originZ = 0.5f;

	public int checkPointHp = 1;
	
	public float camSpeed = 1f;

	public float trapGap = 15f;
	/// <summary>
	/// Slices between checkpoints; 0 turns checkpoints off.
	/// </summary>
	int		 checkPointGap = 3;

	public float trapMakePointZ = 10f;
	public float trapPointZ = 0f;


	
	void Awake ()
	{
		instance = GetComponent<map>();


	}

	void Update ()
	{
		
	}
	
	public void reset()
	{
		// Gravity is restored first because noGravity may have turned it off on these pooled
		// bodies.
		foreach(Transform tr in ar_obj)
		{
			if(tr != null)
			{
				Rigidbody rigid = tr.GetComponent<Rigidbody>();
	
				if(rigid != null)
				{
					rigid.useGravity = true;
				}
			}
		}
		for(int i = 0; i < ar_obj.Count; i++)
		{
			if(ar_obj[i] != null)
			{
				Pooly.Despawn(ar_obj[i]);
			}
		}
		// Objects tagged ef are not in ar_obj, so they are found by tag and despawned as well.
		foreach(GameObject o in GameObject.FindGameObjectsWithTag("ef"))
		{
			Pooly.Despawn(o.transform);
		}
		trapMakePointZ = 10f;

		setNextTrapPoint();

		ar_obj = new List<Transform>();
		
		makeAll = false;
		
		generate(GameManager.instance.bestStage);
	}

	public void noGravity()
	{
		for(int i = 0; i < ar_obj.Count; i++)
		{
			if(ar_obj[i] != null)
			{
				Rigidbody rigid = ar_obj[i].GetComponent<Rigidbody>();
	
				if(rigid != null)
				{
					rigid.useGravity = false;
					rigid.velocity = Random.insideUnitSphere * 5f;
					rigid.angularVelocity = Random.insideUnitSphere * 5f;
				}
			}
		}
	}
	/// <summary>
	/// Picks trapPointZ at least 2 units inside the current window of length trapGap, then moves
	/// the window on; start 10 with gap 20 gives a point in 12..28 and a next start of 30.
	/// </summary>
	public void setNextTrapPoint()
	{
		float m = 2f;

		trapPointZ = Random.Range(trapMakePointZ + m, trapMakePointZ + trapGap - m);

		trapMakePointZ = trapMakePointZ + trapGap;
	}
	public void generate(int lvl)
	{
		// e gains 1/30 per stage within a block of ten and 0.1 per completed block: stage 23 gives
		// (2*3 + 2)/30 ≈ 0.27 and scaler ≈ 1.13.
		float e = (Mathf.Floor((GameManager.instance.bestStage-1)/10f)*3f + (GameManager.instance.bestStage-1)%10) / 30f;	// 0~1

		float scaler = 1f + e*0.5f;
		
		if(scaler > 2f)
		{
			scaler = 2;
		}
		// Stages 1, 3, 4 and 5 then move the trap window to start at 999, so trapPointZ lands
		// beyond 1000.
		trapPointZ = 0f;
		float add = 6f;

		// Stages 1 to 5 have their own values; later stages cycle through five patterns by
		// bestStage % 5.
		switch(GameManager.instance.bestStage)
		{
		default:
			switch(GameManager.instance.bestStage % 5)
			{
			case 1:
				goal = 35*3f* scaler + add;
				checkPointGap = 0;
				camSpeed = 1f;
				trapGap = 20f;
				break;
			// Stage 7: e = 0.2, scaler 1.1, goal = 105 * 1.1 + 6 = 121.5, checkpoint hp 10 + 4 =
			// 14.
			case 2:
				goal = 35*3f* scaler + add;
				checkPointGap = 3;
				checkPointHp = 10 + Mathf.RoundToInt(e * 20f);
				if(checkPointHp > 40)
				{
					checkPointHp = 40;
				}
				camSpeed = 1f;
				trapGap = 20f;
				break;
			case 3:
				goal = 35*3f* scaler + add;
				checkPointGap = 1;
				checkPointHp = 5 + Mathf.RoundToInt(e * 10f);
				if(checkPointHp > 20)
				{
					checkPointHp = 20;
				}
				camSpeed = 1.2f;
				trapGap = 15f;
				break;
			case 4:
				goal = 158f* scaler + add;
				checkPointGap = 4;
				checkPointHp = 12 + Mathf.RoundToInt(e * 25f);
				if(checkPointHp > 50)
				{
					checkPointHp = 50;
				}
				camSpeed = 1.5f;
				trapGap = 25f;
				break;
			case 0:
				goal = 42*3f* scaler + add;
				checkPointGap = 3;
				checkPointHp = 10 + Mathf.RoundToInt(e * 20f);
				if(checkPointHp > 20)
				{
					checkPointHp = 20;
				}
				camSpeed = 1f;
				trapGap = 15f;
				break;
			}
			break;
    	case 1:
            goal = 30*2f* scaler + add;
			checkPointGap = 0;
			camSpeed = 1f;
    		trapMakePointZ = 999f;
    		setNextTrapPoint();
            break;
    	case 2:
            goal = 35*3f* scaler + add;
			checkPointGap = 0;
			camSpeed = 1f;
    		trapGap = 8f;
            break;
    	case 3:
            goal = 35*3f* scaler + add;
			checkPointGap = 0;
			camSpeed = 1f;
    		trapMakePointZ = 999f;
    		setNextTrapPoint();
            break;
    	case 4:
            goal = 35*3f* scaler + add;
			checkPointGap = 0;
			camSpeed = 1f;
    		trapMakePointZ = 999f;
    		setNextTrapPoint();
            break;
    	case 5:
            goal = 35*3f* scaler + add;
			checkPointGap = 1;
			checkPointHp = 10;
			camSpeed = 1f;
    		trapMakePointZ = 999f;
    		setNextTrapPoint();
            break;
		}

		// The floor texture repeats once per 9 units, so a goal of 121.5 gives 13.5 repeats.
		bottom_skin.GetComponent<MeshRenderer>().material.mainTextureScale = new Vector2(1f,goal/9f);
		
		// The floor runs 55 units past the goal; two walls stand 9 units before and after it and a
		// third sits at height 19 above it.
		bottom.localScale = new Vector3(bottom.localScale.x,bottom.localScale.y,goal + goalMargin);
		ar_goalWall[0].transform.position = new Vector3(0f,9.5f,goal - 9f);
		ar_goalWall[1].transform.position = new Vector3(0f,9.5f,goal + 9f);
		ar_goalWall[2].transform.position = new Vector3(0f,19f,goal);
		
		// makeMap builds the first slice now; later calls continue from make_z.
		make_i = 0;
		make_z = 14f;
		
		makeMap();
	}
	
	public void makeMap()
	{
		// Once the goal box exists, further calls build nothing.
		if(makeAll)
		{
			return;
		}
		
		Transform t;
		
		
		// Rows run from make_z up to 3 short of the slice end or the goal: make_z 14 gives z 21
		// and rows 14..20.
		float z = make_z + makeGapZ;
		
		if(z > goal)
		{
			z = goal;
		}
			
		z = z - endMargin;
	
	
		bool goalNear = false;
		
		// On stages 2 and 3, slices with make_i 2, 4, 6... hold only one gene or box at make_z +
		// 3.5, and the normal rows are skipped.
		switch(GameManager.instance.bestStage)
		{
		case 2:
			if(make_i % 2 == 0 && make_i > 1)
			{
				goalNear = true;
				// getStackPos keeps only x and z, so the y given here is replaced by the stack
				// height.
				Vector3 pos = getStackPos(new Vector3(0f,2f, 3f + originZ + make_z));
				
				{
					t = Pooly.Spawn(pre_gene, pos, Quaternion.identity);
				
					t.SendMessage("setType", Random.Range(0,1));
					ar_obj.Add(t);
				}
			}
			break;

		case 3:
			if(make_i % 2 == 0 && make_i > 1)
			{
				goalNear = true;
				Vector3 pos = getStackPos(new Vector3(0f,1f, 3f + originZ + make_z));
				
				{
					t = Pooly.Spawn(pre_box, pos, Quaternion.identity);
				
					t.SendMessage("setType", -1);
					ar_obj.Add(t);
				}
			}
			break;
		}
		
	
		if(goalNear == false)
		{


			// With 50% chance, and only when the whole slice fits before the goal, a mountain is
			// added at x -4..4 with width 1 or 2.
			if(make_z + makeGapZ <= goal)
			{
				float u = Random.Range(0,1f);
				if(u <= 0.5f)
				{
					t = Pooly.Spawn(pre_mountain, new Vector3(Random.Range(-4,5), Random.Range(0,-1f), Random.Range(make_z + 3f, make_z + 4f)), Quaternion.identity);
				
					t.localScale = new Vector3(Random.Range(1,3),1,1);
				
					ar_obj.Add(t);
				}
			}

			
			
			int mm = 0;
			// Only rows at even offsets from make_z get pieces, because mm is reset to 0 on every
			// row.
			for(int i = (int)make_z; i < (int)z; i++)
			{
				mm = 0;
			
				if((i - (int)make_z)%2 == 0)
				{
					// Pieces per row: 0, 4, 7, a full row of 9, or 9..19; the last can also return
					// 9 and so become a full row.
					int u = Random.Range(0,5);
					switch(u)
					{
					case 0:
						mm = 0;
						break;
					case 1:
						mm = 4;
						break;
					case 2:
						mm = 7;
						break;
					case 3:
						mm = 9;
						break;
					case 4:
						mm = Random.Range(9,20);
						break;
					}
				}
				{
					
					
					for(int n = 0; n < mm; n++)
					{
						Transform pre;
					
						// About two thirds are boxes; the rest are walls, except below stage 4 and
						// on full rows, where they stay boxes.
						if(Random.Range(0f,1f) <= 0.66f)
						{
							pre = pre_box;
						}
						else
						{
							pre = pre_wall;
							if(mm == 9 || GameManager.instance.bestStage < 4)
							{
								pre = pre_box;
							}
						}
					
						t = null;
						
						Vector3 pos;
						
						// Full rows fill x -4..4 in order; other counts use random columns and so
						// pile up through getStackPos.
						if(mm == 9)
						{
							pos = getStackPos(new Vector3(-4 + n ,0f, i + originZ));
						}
						else
						{
							pos = getStackPos(new Vector3(Random.Range(-4,5) ,0f, i + originZ));
						}
					
						// getStackPos returns 0 for columns whose stack would exceed 3.5, so
						// nothing spawns there and t stays null.
						if(pos.y > 0)
						{
							t = Pooly.Spawn(pre, pos, Quaternion.identity);
						}
						
						if(t != null)
						{
							
							if(pre == pre_box)
							{
								int uu = 0;
								
								// One box in 50 gets type -1; the others get a random material
								// index.
								if(Random.Range(0,50) == 0)
								{
									uu = -1;
								}
								else
								{
									uu = Random.Range(0,GameManager.ar_gameTypeMat.Count);
								}
								t.SendMessage("setType", uu);
								
							
								// Stage 7, make_i 2, type 3 with 5 meshes gives 13 % 5 = 3.
								t.SendMessage("setMesh", (GameManager.instance.bestStage + make_i + uu+1)%GameManager.instance.ar_boxMesh.Length);
							}
							else if(pre == pre_wall)
							{
								t.SendMessage("setMesh", (GameManager.instance.bestStage + make_i + 2)%GameManager.instance.ar_boxMesh.Length);
							}
						
						}

						// Added even when null; reset and noGravity skip null entries.
						ar_obj.Add(t);
					}
					
					// One time in four, a row with more than two pieces also gets a gene on a
					// column of height 3 within x -3..3 and a type -1 box on one within -4..4.
					if(mm > 2 && Random.Range(0,4) == 0)
					{
						for(int n = 0; n < 1; n++)
						{
							Transform pre = pre_gene;
							
							t = null;
							
							Vector3 pos = new Vector3();
							
							List<int> list = new List<int>();
						
							for(int w = -3; w < 4; w++)
							{
								if(getStackPos(new Vector3(w ,0f, i + originZ)).y > 2.5f)
								{
									list.Add(w);
								}
							}
							
							if(list.Count > 0)
							{
								pos = getStackPos(new Vector3(list[Random.Range(0,list.Count)] ,0f, i + originZ));
								t = Pooly.Spawn(pre, pos, Quaternion.identity);
								ar_obj.Add(t);
							
								int uu = Random.Range(0,GameManager.ar_gameTypeMat.Count);

								t.SendMessage("setType", uu);
							
								t.SendMessage("setMesh", (GameManager.instance.bestStage + make_i + uu+1)%GameManager.instance.ar_boxMesh.Length);
							}
						}
					
						for(int n = 0; n < 1; n++)
						{
							Transform pre = pre_box;
							
							t = null;
							
							Vector3 pos = new Vector3();
							
							List<int> list = new List<int>();
						
							for(int w = -4; w < 5; w++)
							{
								if(getStackPos(new Vector3(w ,0f, i + originZ)).y > 2.5f)
								{
									list.Add(w);
								}
							}
							
							if(list.Count > 0)
							{
								pos = getStackPos(new Vector3(list[Random.Range(0,list.Count)] ,0f, i + originZ));
								t = Pooly.Spawn(pre, pos, Quaternion.identity);
								ar_obj.Add(t);
							
								int uu = -1;
								
								t.SendMessage("setType", uu);
							
								t.SendMessage("setMesh", (GameManager.instance.bestStage + make_i + uu+1)%GameManager.instance.ar_boxMesh.Length);
							}
						}
					}
				

				}
				
			}
			
		}
		
		
		// Once make_z passes the goal, building ends with the goal box placed at the goal with hp
		// 1.
		make_z = make_z + makeGapZ;
		make_i++;
		
		if(make_z > goal)
		{
			makeAll = true;
			
			Transform goalt = Pooly.Spawn(pre_goalBox, new Vector3(0f,1f,goal), Quaternion.identity);
				ar_obj.Add(goalt);
				goalt.SendMessage("setHp", 1);
		}
		else
		{
			// checkPointGap is tested first, so make_i % 0 is never evaluated; no checkpoint is
			// placed within 30 of the goal.
			if(checkPointGap > 0 && make_i % checkPointGap == 0 && make_z < goal - 30)
			{
				// The checkpoint gets 5 extra units and sits 3 before the new make_z; its hp
				// varies by ±30%, so 14 gives 10..18.
				make_z += 5;
				Transform checkt = Pooly.Spawn(pre_checkPoint, new Vector3(0f,1f,make_z -endMargin), Quaternion.identity);
				
				ar_obj.Add(checkt);
				
			
				checkt.SendMessage("setHp", Mathf.RoundToInt(checkPointHp * Random.Range(0.7f,1.3f)));
			}
		}
	}
	
	public void makeTrap()
	{
		// Each layout is placed relative to the camera's current z, and every piece goes into
		// ar_obj so reset clears it.
		float nowZ = CameraRig.instance.transform.position.z;

		int f = Random.Range(0,4);

		float x, z;

		int mesh = Random.Range(0,GameManager.instance.ar_boxMesh.Length);
		
		switch(f)
		{
		default:
			z = nowZ + Random.Range(-4f,8f);
			
			for(int i = 1; i < 8; i++)
			{
				Transform t= Pooly.Spawn(pre_fallTrap, new Vector3(-4 + i,5f,z), Quaternion.identity);

				t.SendMessage("setMesh", mesh);

				ar_obj.Add(t);
			}
			
			break;
			
		case 1:	// 지그재그
			// Columns x -4, -2, 0, 2 and 4, each three deep from z - 1 to z + 1: 15 traps.
			z = nowZ + Random.Range(0f,10f);

			for(int i = 0; i < 9; i++)
			{
				if(i % 2 == 0)
				{
					Transform t= Pooly.Spawn(pre_fallTrap, new Vector3(-4 + i,5f,z), Quaternion.identity);
					t.SendMessage("setMesh", mesh);
					ar_obj.Add(t);
				
					t = Pooly.Spawn(pre_fallTrap, new Vector3(-4 + i,5f,z + 1), Quaternion.identity);
					t.SendMessage("setMesh", mesh);
					ar_obj.Add(t);
				
					t = Pooly.Spawn(pre_fallTrap, new Vector3(-4 + i,5f,z - 1), Quaternion.identity);
					t.SendMessage("setMesh", mesh);
					ar_obj.Add(t);
				}
			}
			break;
			
		case 2: // 긴 지그재그
			// Integer x from -4 to 3 keeps the pair x and x + 1 within -4..4; 8 pairs are placed
			// every 2 units starting 7 behind the camera.
			x = Random.Range(-4,4);
			z = nowZ - 7;

			for(int i = 0; i < 16; i++)
			{
				if(i % 2 == 0)
				{
					Transform t= Pooly.Spawn(pre_fallTrap, new Vector3(x,5f,z + i), Quaternion.identity);
					t.SendMessage("setMesh", mesh);
					ar_obj.Add(t);
				

					t = Pooly.Spawn(pre_fallTrap, new Vector3(x + 1,5f,z + i), Quaternion.identity);
					t.SendMessage("setMesh", mesh);
					ar_obj.Add(t);
				}
			}
			break;
			
		case 3: // 굴러오기
			x = Random.Range(-4,4);
			z = nowZ  + 10.5f;
			
			Transform t2= Pooly.Spawn(pre_rollTrap, new Vector3(x,1f,z), Quaternion.identity);
			ar_obj.Add(t2);
			
			break;
		}
	}
	
	/// <summary>
	/// Casts down from y 50 onto layer_map and rounds hit height + 0.5, or uses 1 when nothing is
	/// hit; heights above 3.5 become 0. A hit at 1.9 gives 2, and a hit at 3.2 gives 4 and so 0.
	/// </summary>
	Vector3 getStackPos(Vector3 tpos)
	{
		RaycastHit hit = new RaycastHit();
		
		float nowHeight = 1f;

		{
			if(Physics.Raycast(new Vector3(tpos.x, 50f, tpos.z), new Vector3(0,-1,0), out hit, 60f , layer_map))
			{
				nowHeight = Mathf.Round(hit.point.y + 0.5f);
			}
		}

		if(nowHeight > 3.5f)
		{
			nowHeight = -1;
		}
		if(nowHeight < 0)
		{
			nowHeight = 0;
		}
		
		return new Vector3(tpos.x, nowHeight,tpos.z);
	}
}
