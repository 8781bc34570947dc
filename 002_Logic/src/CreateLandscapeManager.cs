/*
 * Builds an endless side-scrolling terrain by recycling a fixed ring of RageSplineAsync clones of
 * one master spline. Awake clones the ring and starts InitLandscape, which generates the first
 * three splines one after another, places the character and camera, and only then lets Update run.
 * Each frame Update checks whether the character has passed the last point of the current spline;
 * if so, it advances the ring index and rebuilds a slot further ahead. All generators share the
 * cursor currentPos, so each spline continues where the previous one ended. The countdown
 * m_nextWaterIn decides when a spline becomes water. Once a spline's mesh is rebuilt, decoration,
 * interactive objects, collectables and leaf platforms are placed along it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// CreateLandscapeDynamically Class
/// 
/// </summary>
public class CreateLandscapeManager:MonoBehaviour
{
    //*********************************************************************
    //----------------------- M E M B E R S -----------------------------
    //*********************************************************************

    public int m_SplineCount = 5;
    /// <summary>
    /// Number of elements laid per hill/valley spline. Index 0 is the start, the last index is the
    /// end, odd indexes are hills and even ones valleys. Water splines lay this count minus 2 flat
    /// points.
    /// </summary>
    public int m_ElementCountPerSpline = 31;

    /// <summary>
    /// Prototype that Awake clones once for each ring slot.
    /// </summary>
    public RageSplineAsync m_MasterSpline;
    
    /// <summary>
    /// Ring buffer of splines. Every index into it wraps back to 0 past the end.
    /// </summary>
    private RageSplineAsync[] m_spline;
    
    /// <summary>
    /// Ring slot the character is currently on. Only IncrementSplineIndex moves it, and always by
    /// one.
    /// </summary>
    private int m_currentSpline = 0;
    /// <summary>
    /// World-space cursor where the next spline point goes. The element builders receive it by ref
    /// and move it forward. It is never reset, so a recycled spline starts exactly where the last
    /// generated one stopped.
    /// </summary>
    private Vector3 currentPos = Vector3.zero;
    
    /// <summary>
    /// Keeps Update idle until InitLandscape has generated the first splines and placed the
    /// character.
    /// </summary>
    private bool m_startupInit = false;

    public Camera cam;
    public Material[] m_Material;
    /// <summary>
    /// Index 0 marks ground and index 1 marks water. IsWaterSpline compares only against index 0.
    /// </summary>
    public PhysicMaterial[] m_PhysicsMaterial;

    /// <summary>
    /// Forces the next hill or valley to be large. It is set with a 49% chance after a randomly
    /// chosen large element and cleared after a forced one, so large elements come in runs of at
    /// most two. Because hills and valleys share it, a large valley can force a large hill next.
    /// </summary>
    private bool m_createLarge = false;

    /// <summary>
    /// Balancing values for distances, heights, object chances and leaf chances. NewDay adjusts it,
    /// and only splines generated afterwards see the change.
    /// </summary>
    private ZoneCreationBalancingData m_zoneData = null;

  
    [SerializeField]
    private Material[] m_HillMaterials;
    [SerializeField]
    private Material[] m_WaterMaterials;

    /// <summary>
    /// Splines left until water. 0 builds a water spline, 1 makes a hill spline end with a drop
    /// into water, and a negative value makes a hill spline start by rising out of water. Worked
    /// sequence after a redraw of 3: hills at 3, 2 and 1, water at 0, a rising hill at -1, then a
    /// new draw.
    /// </summary>
    private int m_nextWaterIn = 0;

    /// <summary>
    /// Refreshed by CheckIsOnWater on every spline switch.
    /// </summary>
    [HideInInspector]
    public bool                     m_IsOnWater = false; 

    /// <summary>
    /// World x where the last leaf group ended. A new group needs its first leaf more than 500
    /// units past it. It starts at 0.
    /// </summary>
    private float m_lastLeaf;
    /// <summary>
    /// World x until which GetNextDeepestValley keeps returning the cached result in deepest.
    /// </summary>
    private float xPosOfNextValley;
    /// <summary>
    /// Cached lowest world y found by GetNextDeepestValley. float.MaxValue means nothing has been
    /// found yet.
    /// </summary>
    private float deepest = float.MaxValue;

    [SerializeField]
    private float                   m_textureingScalingFactor = 0.005f;

	//*********************************************************************
	// P R O P E R T I E S
	//*********************************************************************
   
    public static CreateLandscapeManager Instance {
        // Set in Awake to the most recently awoken instance.
        get;
        private set;
    }

    /// <summary>
    /// Returns the spline the character is currently on, not one of those being generated ahead.
    /// </summary>
    public RageSpline GetCurrentSpline()
    {
        return m_spline[m_currentSpline];
    }
    
    //*********************************************************************
    // Awake
    //*********************************************************************
    private void Awake()
    {
        // A second instance only logs an error. The following line still makes it the Instance.
        if (Instance != null)
            Debug.LogError("Trying to create second instance of CreateLandscapeDynamically");

        Instance = this;

        // The same balancing object is read by every generator and by CreateCollectableItems.
        m_zoneData = ZoneCreationBalancingData.GetDefaultData();
        //Setup Cycle Controller initaly for first Spline
        GameObject sun = GameObject.Find("Sun");
        // Requires a GameObject named "Sun" whose parent holds the DayCycleController. The
        // controller gets the same ring of splines.
        DayCycleController dayCycleController = sun.transform.parent.GetComponent<DayCycleController>();

        m_spline = new RageSplineAsync[m_SplineCount];
        dayCycleController.m_splines = new RageSpline[m_SplineCount];

        for ( int i = 0; i < m_SplineCount; i++) {
            // Each clone is parked at x -9999 and parented under this manager until GenerateSpline
            // moves it into place.
            m_spline[i] = (RageSplineAsync)Instantiate(m_MasterSpline);
            m_spline[i].transform.position = new Vector3(-9999,0,0);
            m_spline[i].transform.parent = transform;
            if(dayCycleController!=null)
                dayCycleController.m_splines[i] = m_spline[i];
        }
      
        // Generation runs as a coroutine, so Awake returns before any terrain exists.
        StartCoroutine(InitLandscape());
    }

    /// <summary>
    /// Only rebalances chances for splines generated from now on.
    /// </summary>
    public void NewDay()
    {
        m_zoneData.AdjustChances();
    }

    private IEnumerator InitLandscape()
    {            
        m_nextWaterIn = Random.Range(3, 10);
        // The fixed 3 overwrites the random draw. Splines 0, 1 and 2 are therefore hills, spline 2
        // ends in a water drop, and the first spline rebuilt during play is water.
        m_nextWaterIn = 3;

        // Each spline is awaited before the next so that currentPos advances in order. Only spline
        // 0 gets the fixed start hill. The other ring slots are filled as the character moves.
        yield return StartCoroutine(GenerateSpline(m_spline[0], true));
        yield return StartCoroutine(GenerateSpline(m_spline[1]));
        yield return StartCoroutine(GenerateSpline(m_spline[2]));

        Application.backgroundLoadingPriority = ThreadPriority.Low;

        // Order matters here: the screen fades, the character is put on spline 0, the camera
        // follows it, and the loading overlay is hidden.
        BlendPlane.FadeOut();
        SetCharacterStartPosition();
        SetCameraStartPosition();
        CoreStateMgr.Instance.AsynchStatusController.HideGlobalLoading();

        CoreStateMgr.Instance.m_GUICamera.clearFlags = CameraClearFlags.Nothing;

        //Give a short delay, so that the world is loaded and fade is finished.
        yield return new WaitForSeconds(1.0f);
    
        // The update gate and time scale are released only after the one-second wait, so spline
        // switching starts once the world is visible.
        m_startupInit = true;
        Time.timeScale = 1.0f;
        CoreStateMgr.Instance.m_IngameMenuController.ShowDayNightCounter();

        // The startup task list is shown only to players below level 100.
        if (ClientInfo.Player.BaseData.Level < 100)
        {
            CoreStateMgr.Instance.m_IngameMenuController.ShowStartUpTasks();
        }

        TaskOperations.RegisterTrigger(ClientInfo.Player.BaseData, TriggerTypes.DaysCompleted, string.Empty);
    }
    
    private void SetCharacterStartPosition()
    {
        // Spline 0 sits at x 0 and its point 0 is the start-hill point (-500, 150). The character
        // therefore starts at (-495, 155), on the plateau.
        Vector3 startPos = m_spline[0].GetPosition(0) + new Vector3(5,5,0);

        Debug.Log("Char Start pos = " + startPos);
        
        CoreStateMgr.Instance.m_CharacterController.transform.position = startPos;
        // The velocity is cleared so the teleport carries no earlier momentum.
        CoreStateMgr.Instance.m_CharacterController.rigidbody.velocity = Vector3.zero;
        
        Debug.Log( CoreStateMgr.Instance.m_CharacterController.transform.position + "       " +  CoreStateMgr.Instance.m_CharacterController.rigidbody.velocity);
        
        // The controller is enabled only after it has been positioned.
        CoreStateMgr.Instance.m_CharacterController.enabled = true;
    }
    
    private void SetCameraStartPosition()
    {
        CameraController.Instance.SetStartPosition();
    }
    
    private void Update()
    {
        if (!m_startupInit)
            return;
        
        CheckToSwitchSplines();
        return;
    }

 
    private void CheckToSwitchSplines()
    {
        // Switches once the character's world x reaches the last point of the current spline, that
        // is the point's local x plus the spline's x. At most one switch happens per frame.
        if ( CoreStateMgr.Instance.m_CharacterController.transform.position.x >= m_spline[m_currentSpline].GetPosition(m_spline[m_currentSpline].GetPointCount()-1).x + m_spline[m_currentSpline].transform.position.x)
        {
            // The index must advance first. The water check and GetOverNextSpline both work from
            // the new current slot.
            IncrementSplineIndex();
            CheckIsOnWater();
            StartCoroutine(GenerateNewSplines());
        }            
    }

    private void CheckIsOnWater()
    {
        m_IsOnWater = IsWaterSpline(m_spline[m_currentSpline]);
    }

    public bool IsWaterSpline(RageSpline spline)
    {
        // Any spline whose physics material is not the ground material counts as water.
        return spline.physicsMaterial != m_PhysicsMaterial[0];
    }

    IEnumerator GenerateNewSplines()
    {
        // One spline is rebuilt per switch, which keeps the ring filled ahead of the character.
        yield return StartCoroutine(GenerateSpline(GetOverNextSpline()));
    }

    /// <summary>
    /// Lays a flat water surface 50 units below the cursor height, with points spaced by one
    /// distance drawn once per spline. With 31 elements this gives 29 points. The first point sits
    /// at the cursor and the cursor ends on the last point, with its y unchanged. The spline is
    /// pushed 10 units along z, and GenerateSpline undoes that the next time the slot is reused.
    /// </summary>
    private void GenerateWater(RageSpline spline)
    {
        spline.transform.Translate(0, 0, 10);
        spline.renderer.materials = m_WaterMaterials;
        spline.SetPhysicsMaterial(m_PhysicsMaterial[1]);

        float nextDistance = GetRandomDistance();
        Vector3 nextHandle = new Vector3(10, 0, 0);
        for (int i = 0; i < m_ElementCountPerSpline - 2; i++) {
            if (i > 0) {
                currentPos.x += nextDistance;
            }
            // Point x is converted to spline-local x. y drops 50 below the cursor, and every
            // handle is a fixed flat (-10, 0, 0).
            spline.AddPoint(i, currentPos - new Vector3(spline.transform.position.x, 50, 0), -nextHandle);
        }
    }

    /// <summary>
    /// Fixed opening shape: a plateau at height 150 from local x -500 to 0, then a descent to 0 at
    /// x 330. It assumes the cursor is at the origin, as at startup. It then puts the cursor 30
    /// units past the last point and returns 5, the last index it filled.
    /// </summary>
    private int CreateGameStartHill(RageSpline spline)
    {
        spline.transform.position = new Vector3(currentPos.x, 0, 0);
        Vector3 handle = new Vector3(30, 0, 0);
        spline.AddPoint(0, new Vector3(-500, 150, 0), handle);
        spline.AddPoint(1, new Vector3((0), 150, 0), handle);
        spline.AddPoint(2, new Vector3((85), 110, 0), new Vector3(15, -22.5f, 0));
        spline.AddPoint(3, new Vector3((85 + 45), 60, 0), new Vector3(22.5f, -16.25f, 0));
        spline.AddPoint(4, new Vector3((85 + 115), 30, 0), handle);
        spline.AddPoint(5, new Vector3((85 + 245), 0, 0), handle);
        currentPos = new Vector3(360, 0, 0);
        return 5;
    }

    //*********************************************************************
	// GenerateHillValley():	Generates a  splinie.
	// [IN]
	//*********************************************************************
    private void GenerateHillValley(RageSpline spline, bool firstSpline)
    {
        // Assigns hill materials and the ground physics material. IsWaterSpline relies on that
        // material.
        spline.renderer.sharedMaterials = m_HillMaterials;
        spline.SetPhysicsMaterial(m_PhysicsMaterial[0]);

        for (int i = 0; i < m_ElementCountPerSpline; i++) {
            if (firstSpline && i == 0) {
                // The start hill adds points 0 to 5, so the loop's i++ carries on at index 6.
                i = CreateGameStartHill(spline);
                continue;
            }

            // Start element: normally a point at the cursor, but a rise out of the water when the
            // countdown is negative.
            if (i == 0) {
                if (m_nextWaterIn > 0) {
                    CreateStart(spline, ref currentPos);
                } else {
                    CreateWaterStart(spline, ref currentPos);
                    // CreateWaterStart fills indexes 0 to 2, so the loop continues at index 3 with
                    // a hill.
                    i = 2;
                }
            } else if (i == m_ElementCountPerSpline - 1) {
                // A countdown of 1 means the next spline is water, so this spline ends with a drop
                // instead of a normal end.
                if (m_nextWaterIn != 1) {
                    CreateEnd(spline, ref currentPos, i);
                } else {
                    CreateWaterEnd(spline, ref currentPos, i);
                }
            } else if (i % 2 == 0) {
                // A valley becomes large when forced or on a 20% draw (values 0 to 19).
                if (m_createLarge || Random.Range(0, 100) < 20) {
                    CreateLargeValley(spline, ref currentPos, i);
                    if (!m_createLarge && Random.Range(0, 100) > 50) {
                        m_createLarge = true;
                    } else {
                        m_createLarge = false;
                    }
                } else {
                    CreateValley(spline, ref currentPos, i);
                }
            } else {
                // A hill becomes large when forced or on a 3% draw (values 0 to 2).
                if (m_createLarge || Random.Range(0, 100) < 3) {
                    CreateLargeHill(spline, ref currentPos, i);
                    if (!m_createLarge && Random.Range(0, 100) > 50) {
                        m_createLarge = true;
                    } else {
                        m_createLarge = false;
                    }
                } else {
                    CreateHill(spline, ref currentPos, i);
                }
            }
        }
    }

    private RageSpline GetOverNextSpline()
    {
        // Index current + count - 3, wrapped once. With 5 splines and current 2 this gives 4, the
        // spline after the next one. The value must stay below twice the array length.
        int overnextSplineIndex = m_currentSpline + m_SplineCount - 3;

        if (overnextSplineIndex >= m_spline.Length) {
            overnextSplineIndex -= m_spline.Length;
        }
        return m_spline[overnextSplineIndex];
    }
    
    //*********************************************************************
    // GenerateSpline():	Generates a  splinie.
    // [IN]
    //*********************************************************************
    private IEnumerator GenerateSpline( RageSpline spline, bool firstSpline = false )
    {
        // The ring slot is recycled: its points are cleared and it is placed at the cursor x with
        // y and z at 0, which also removes the water z shift.
        spline.transform.position = Vector3.zero;
        spline.ClearPoints();
        spline.transform.position = new Vector3(currentPos.x , 0, 0);
   
        // Water is built only when the countdown is exactly 0. Negative values still build hills.
        if (m_nextWaterIn != 0) {
            GenerateHillValley(spline, firstSpline);      
        } else {
            GenerateWater(spline);
        }

        spline.SetTextureAngleDeg(0);
        spline.SetTextureScaleInv(m_textureingScalingFactor);
        // Offset = P - (x mod P) with P = 1 / scale factor. Example: P = 200 and x = 1050 give
        // 1050 mod 200 = 50, so the offset is 150. The texture offset therefore depends on the
        // spline's world x.
        spline.SetTextureOffset(new Vector2((1 / m_textureingScalingFactor) - (spline.transform.position.x % (1 / m_textureingScalingFactor)), 0));

     
        // Waits for the asynchronous mesh rebuild and one more frame before items are placed by
        // sampling the spline.
        yield return StartCoroutine(((RageSplineAsync)spline).RefreshMesh(true, true, true));
        yield return null;                        

        // Items are created before the countdown changes, so CreateCollectableItems receives this
        // spline's countdown value.
        CreateItems(spline);

        // After the rising spline (-1), a new gap of 3 to 9 is drawn. A draw of R puts water R+2
        // splines after the previous water.
        if (m_nextWaterIn < 0) {
            m_nextWaterIn = Random.Range(3, 10);
        } else {
            m_nextWaterIn--;
        }
    }

    /// <summary>
    /// Water splines get no interactive or decoration objects, only collectables and leaf
    /// platforms. The interactive list is kept sorted by x before it goes to
    /// CreateCollectableItems.
    /// </summary>
    private void CreateItems(RageSpline spline)   
    {
        List<InteractiveObjectContainer> interactiveObjectList = new List<InteractiveObjectContainer>();
    
        if(IsWaterSpline(spline) == false)
        {
            CreateInteractiveObjects(ref interactiveObjectList, spline);
            CreateDecoObjects(spline);
        }    

        CreateCollectableItems.CreateOnSpline(spline, interactiveObjectList, m_zoneData, m_nextWaterIn);
        CreateLeafPlatforms(spline);      
    }

    private void CreateDecoObjects(RageSpline spline)
    {
        // Places 25 to 49 decorations. Each sits at a random point along the curve, 30 to 119
        // units below the surface, with z reduced by 1.
        int count = Random.Range(25, 50);
        
        for(int i = 0; i < count; i++)
        {
            float startPosFactor = Random.Range(0f, 1f);
            Vector3 itemPos = spline.GetPosition(startPosFactor) + spline.transform.position;
            itemPos -= new Vector3(0, Random.Range(30, 120), 1);
            
            ItemDestroyManager.Instance.AddObject(itemPos, GetRandomDecoObject());
        }
    }

    private string GetRandomDecoObject()
    {
        // Uniform over the twelve cases below.
        int random = Random.Range(0, 12);
      
        switch(random)
        {
            case 0:
                return "Clover_01";
            case 1:
                return "Clover_02";
            case 2:
                return "Flower_01";
            case 3:
                return "Flower_02";  
            case 4:
                return "Flower_03";
            case 5:
                return "Flower_04";  
            case 6:
                return "Mushroom_01";
            case 7:
                return "Mushroom_02";
            case 8:
                return "Stone_01";
            case 9:
                return "Stone_02";
            case 10:
                return "Stone_03";
            case 11:
                return "Stone_04";
        }
        
        Debug.LogError("FAll through switch case should not happen");
        return string.Empty;

    }

    private void CreateLeafPlatforms(RageSpline spline)
    {
        // Water splines use their own leaf chance.
        int leafChance = m_zoneData.LeafChance;
        if (IsWaterSpline(spline)) {
            leafChance = m_zoneData.LeafChanceWater;
        }

        int random = Random.Range(0, 100);
        // A group continues only when the roll is at most the chance. A chance of 30 passes on
        // rolls 0 to 30, so 31 out of 100.
        if(leafChance < random)
            return;

        List<Vector3> list = new List<Vector3>();
        
        // Leaves start 10% to 20% along the spline and 30 to 69 units above it.
        Vector3 leafPos = GetLeafStartPoint(spline);
        
        Debug.Log("leaf pos " + leafPos.x + "     lastLeafPos " + m_lastLeaf);
        // Prevents leaf groups from starting within 500 units of the previous group's end, which
        // can lie on an earlier spline.
        if(m_lastLeaf + 500 >= leafPos.x)
            return;

        Debug.Log("Craete leaf at "+leafPos);
        ItemDestroyManager.Instance.AddObject(leafPos, "Leaf_01");
        list.Add(leafPos);

        // With a 49% chance, a second leaf is placed 300 to 499 units further on and up to 24
        // units higher.
        if (Random.Range(0, 100) > 50) {
            leafPos += new Vector3(Random.Range(300, 500), Random.Range(0,25), 0);
            ItemDestroyManager.Instance.AddObject(leafPos, "Leaf_01");
            list.Add(leafPos);
        }

        // This last position gets no leaf object. It only extends the list passed to the
        // collectables and becomes the end mark for the next group.
        leafPos += new Vector3(Random.Range(150, 300), Random.Range(0,25), 0);
        list.Add(leafPos);
        m_lastLeaf = leafPos.x;
        CreateCollectableItems.CreateCollectableItemsForLeafs(list, m_zoneData, spline);
    }

    private Vector3 GetLeafStartPoint(RageSpline spline)
    {
        Vector3 leafPos = spline.GetPosition(Random.Range(0.1f, 0.2f)) + spline.transform.position;
        leafPos += new Vector3(0, Random.Range(30, 70), 0);
        return leafPos;
    }
    
    /// <summary>
    /// Places one to three grass objects, growing small, then medium, then large. Each is added to
    /// the sorted interactive list.
    /// </summary>
    private void CreateGrass(ref List<InteractiveObjectContainer> list, RageSpline spline, float splineIndex)
    {
        int numberToCreate = Random.Range(0, 3) + 1;

        int grassSizeType = 1;
        do
        {
            Vector3 itemPos = spline.GetPosition(splineIndex) + spline.transform.position;
            AddSortedToList(list, itemPos, InteractiveObjectTypes.Grass);
        
            if (grassSizeType == 1) {    
                // Small grass picks one of three variants, suffixes 1 to 3.
                ItemDestroyManager.Instance.AddObject(itemPos, "Grass_Small_0" + Random.Range(1, 4));
            } else if (grassSizeType == 2) {
                ItemDestroyManager.Instance.AddObject(itemPos, "Grass_Medium_01");
            } else if (grassSizeType == 3) {
                ItemDestroyManager.Instance.AddObject(itemPos, "Grass_Large_01");
            }

            numberToCreate--;
        
            // Moves the curve parameter forward by 0.05 or 0.25. The loop also stops once the
            // parameter reaches 1.
            if (Random.Range(0, 100) > 50) {
                 splineIndex  += 0.05f;
            } else {
                 splineIndex += 0.25f;
            }

            grassSizeType++;
        }
        while (numberToCreate > 0 && splineIndex < 1);
    }

    /// <summary>
    /// Walks the curve parameter from 0 to 1 in steps of 0.001. An object slot is considered only
    /// after the curve has moved at least InteractiveObjectDensity units from the last slot.
    /// </summary>
    private void CreateInteractiveObjects(ref List<InteractiveObjectContainer> list, RageSpline spline)
    {
        float splineIndex = 0f;

        Vector3 lastPos = spline.GetPosition(splineIndex);
        int grassCountdown = 1;
        
        do {
            splineIndex += 0.001f;

            if ((spline.GetPosition(splineIndex) - lastPos).magnitude < m_zoneData.InteractiveObjectDensity) {
                // In a do-while, continue jumps to the condition, so skipped steps still end the
                // walk at 1.
                continue;
            }
            lastPos = spline.GetPosition(splineIndex);
            Vector3 itemPos = lastPos + spline.transform.position;
            // The roll is compared against cumulative thresholds in order: grass, mushroom, empty,
            // then the three power plants.
            int random = Random.Range(0, m_zoneData.ObjectSum);

            if (random < m_zoneData.Grass3) {
                CreateGrass(ref list, spline, splineIndex);
            } else if (random <= m_zoneData.Mushroom) {
                // Big mushrooms become rarer with distance. At world x 5000 the factor is 0.25,
                // giving a 75% chance of a big one; from x 20000 on, only small ones appear.
                float factor = Mathf.Clamp01(itemPos.x / 20000);
                if (Random.Range(0f, 1f) > factor) {
                    ItemDestroyManager.Instance.AddObject(itemPos, "Mushroom_Big_01");
                } else {
                    ItemDestroyManager.Instance.AddObject(itemPos, "Mushroom_Small_01");
                }
                AddSortedToList(list, itemPos, InteractiveObjectTypes.Mushroom);
            } else if (random <= m_zoneData.Empty) {
                //create nothing
            } else if (random <= m_zoneData.PowerPlant1) {
                AddSortedToList(list, itemPos, InteractiveObjectTypes.ConeFlower);
                ItemDestroyManager.Instance.AddObject(itemPos, "ConeFlower_01");
            } else if (random <= m_zoneData.PowerPlant2) {
                AddSortedToList(list, itemPos, InteractiveObjectTypes.BerryBush);
                ItemDestroyManager.Instance.AddObject(itemPos, "BerryBush_01");
            } else if (random <= m_zoneData.PowerPlant3) {
                AddSortedToList(list, itemPos, InteractiveObjectTypes.CurlyStaff);
                ItemDestroyManager.Instance.AddObject(itemPos, "CurlyStaff_01");
            } 

            if (random > m_zoneData.Grass3) {
                grassCountdown = 1;
            } else if (random > m_zoneData.Grass1 && grassCountdown < 3) {
                grassCountdown++;
            }
        }
        while (splineIndex < 1);
    }

    /// <summary>
    /// Inserts before the first entry with a larger x, so entries with equal x keep their insertion
    /// order and the list stays sorted by ascending x.
    /// </summary>
    private void AddSortedToList(List<InteractiveObjectContainer> list, Vector3 vec, InteractiveObjectTypes type)
    {
        for (int i = 0; i < list.Count; i++) {
            if (list[i].m_pos.x > vec.x) {
                list.Insert(i, new InteractiveObjectContainer(vec, type));
                return;
            }
        }
        //NOT Found add at the end!
        list.Add(new InteractiveObjectContainer(vec, type));
    }



    private void CreatePowerPlants(RageSpline spline)
    {
        int rand = Random.Range(0, 3) + 1;

        float startPosFactor = Random.Range(0f, 1f);
        Vector3 itemPos = spline.GetPosition(startPosFactor) + spline.transform.position;
        ItemDestroyManager.Instance.AddObject(itemPos, "powerplant" + rand);
    }


    private void CreateBounceMushroom(RageSpline spline, List<Vector3> list)
    {
        for (int i = 0; i < 5; i++) {
            int rand = Random.Range(0, 100);
            if (rand < 20) {
                float startPosFactor = Random.Range(0f, 1f);
                Vector3 itemPos = spline.GetPosition(startPosFactor) + spline.transform.position;
                list.Add(itemPos);
                ItemDestroyManager.Instance.AddObject(itemPos, "bouncemushroom");
            }
        }
    }

    
    private void CreateGrass(RageSpline spline, Vector3 pos, int grassChance, List<Vector3> list)
    {
        List<Vector3> grassPos = FindGoodGrassPosition(spline, pos);
        Vector3 lastGrass = Vector3.zero;

        int grassSizeType = 0;
        for (int i = 0; i < grassPos.Count; i ++) {
            if (Random.Range(0, 100) < grassChance) {
                if (lastGrass.x > 0 && ((grassPos[i].x) - lastGrass.x) < 200) {
                    continue;
                }

                if (grassSizeType < 2 && lastGrass.x > 0 && ((grassPos[i].x) - lastGrass.x) < 400) {
                    grassSizeType++;
                } else {
                    grassSizeType = 0;
                }
                Vector3 itemPos = grassPos[i] + spline.transform.position;

                lastGrass = grassPos[i];
                list.Add(itemPos);
                ItemDestroyManager.Instance.AddObject(itemPos, "grassprefab" + (grassSizeType + 1));
            }
        }
    }
     
    private List<Vector3> FindGoodGrassPosition(RageSpline spline, Vector3 pos)
    {
        List<Vector3> list = new List<Vector3>();

        for (int i = 1; i < spline.GetPointCount()-1; i ++) {
            Vector3 current = spline.GetPosition(i);
            if (current.x >= pos.x) {
                Vector3 next = spline.GetPosition(i+1);
                Vector3 before = spline.GetPosition(i -1);

                if (Mathf.Abs(Mathf.Abs(current.y) - Mathf.Abs(next.y)) < 25.0f && Mathf.Abs(Mathf.Abs(current.y) - Mathf.Abs(before.y)) < 25.0f) {
                    list.Add(current);
                }
            }
        }
        return list;
    }

    /// <summary>
    /// Returns the cached depth until the caller's x reaches the stored valley x. It then rescans
    /// from the current spline, checking every second point (in hill splines these are the start,
    /// the valleys and the end) and wrapping into the following ring slots for at most 20 steps.
    /// </summary>
    public float GetNextDeepestValley(float currentX)
    {
        if (currentX < xPosOfNextValley)
            return deepest;

        int startIndex = m_currentSpline;
        int pointIndex = 0;

        deepest = float.MaxValue;

        for (int counter = 20; counter > 0; counter--) {
            // Past the last point, the scan moves to point 0 of the next ring slot, wrapping to
            // slot 0.
            if (pointIndex >= m_spline[startIndex].GetPointCount()) {
                pointIndex = 0;
                startIndex++;
                if (startIndex >= m_SplineCount) {
                    startIndex = 0;
                }
            }

            Vector3 pos = m_spline[startIndex].GetPosition(pointIndex);

            if (pos.x + m_spline[startIndex].transform.position.x >= currentX) {
                // Skips an end point more than 200 units below the point before it, which is the
                // drop into water.
                if (pointIndex == m_spline[startIndex].GetPointCount() - 1 && m_spline[startIndex].GetPosition(pointIndex - 1).y - 200 > pos.y) {
                    pointIndex += 2;
                    continue;
                }

                // Skips a start point more than 200 units below the next point, which is the rise
                // out of water.
                if (pointIndex == 0 && m_spline[startIndex].GetPosition(pointIndex + 1).y - 200> pos.y) {
                    pointIndex += 2;
                    continue;
                }

                // The first accepted point sets the next recompute x. Setting the counter to 2
                // leaves exactly one more step after this one, so the result is the lower of two
                // valleys.
                if (counter > 2) {
                    xPosOfNextValley = pos.x + m_spline[startIndex].transform.position.x;
                    counter = 2; //go 1 longer (since we added 2 around)
                }

                float comparePos =  pos.y + m_spline[startIndex].transform.position.y;
                if (comparePos < deepest) {
                    deepest = comparePos;
                }
            }
            pointIndex += 2;
        }

        // Happens when no accepted point is found within 20 steps. float.MaxValue is then returned
        // and cached.
        if (deepest == float.MaxValue) {
            Debug.LogError("no suitable spline point found");
        }

        return deepest;
    }
    
     //*********************************************************************
	// IncrementSplineIndex():	Hops to the next spline.
	// [IN]						
	//*********************************************************************
    private void IncrementSplineIndex()
    {
        m_currentSpline++;
        if (m_currentSpline >= m_spline.Length) {
            m_currentSpline = 0;
        }
    }

    //*********************************************************************
    // Generate WaterStart
    //*********************************************************************
    private void CreateWaterStart(RageSpline spline, ref Vector3 currentPos)
    {
        // Example with the cursor at (1000, 20): the spline sits at x 1000, points go to world
        // (850, -280), (1000, -10) and (1150, 30), and the cursor ends at (1200, 30).
        spline.transform.position = new Vector3(currentPos.x, 0, 0);
        currentPos.x -= 150;
        currentPos.y -= 300;
        Vector3 handle = new Vector3(0, 200, 0);
        spline.AddPoint(0, new Vector3(currentPos.x - spline.transform.position.x, currentPos.y, currentPos.z), handle);

        currentPos.x += 150;
        currentPos.y += 270;

        handle = new Vector3(125, 25, 0);
        spline.AddPoint(1, new Vector3(currentPos.x - spline.transform.position.x, currentPos.y, currentPos.z), handle);

        currentPos.x += 150;
        currentPos.y += 40;

        handle = new Vector3(30, 15, 0);
        spline.AddPoint(2, new Vector3(currentPos.x - spline.transform.position.x, currentPos.y, currentPos.z), handle);

        currentPos.x += 50;
    }

    //*********************************************************************
    // Generate WaterEnd
    //*********************************************************************
    private void CreateWaterEnd(RageSpline spline, ref Vector3 currentPos, int index)
    {
        // Example with the cursor at (1000, 20): the end point goes to (1100, -280), then the
        // cursor returns to (950, 20). The water spline that follows starts there, 50 units left
        // of where the drop began.
        currentPos.x += 100;
        currentPos.y -= 300;
        Vector3 handle = new Vector3(100, 200, 0);
        spline.AddPoint(index, new Vector3(currentPos.x - spline.transform.position.x, currentPos.y, currentPos.z), -handle);

        currentPos.x -= 150;
        currentPos.y += 300;
    }

    //*********************************************************************
    // Generate Start
    //*********************************************************************
    private void CreateStart(RageSpline spline, ref Vector3 currentPos)
    {
        // Point 0 lands on the cursor. CreateEnd left the cursor on the previous spline's last
        // point, so the two splines meet there. The cursor then moves half a distance right, with
        // its height unchanged.
        float nextDistance = GetRandomDistance();
        Vector3 nextHandle = GetRandomHandle(nextDistance / 2.0f, nextDistance / 2.0f, -0.1f, 0.1f);
        spline.AddPoint(0, new Vector3(currentPos.x - spline.transform.position.x, currentPos.y, currentPos.z), -nextHandle);
        currentPos.x += nextDistance / 2;
    }

    //*********************************************************************
    // Generate Hill
    //*********************************************************************
    private void CreateHill(RageSpline spline, ref Vector3 currentPos, int index)
    {
        // Example: a distance of 200 and a height of 40 from (1000, 0) put the point at (1100, 40)
        // and leave the cursor at (1200, 40). The handle x equals half the distance.
        float newHeight = GetRandomHeight(m_zoneData.SplineMinHeightDifference, m_zoneData.SplineMaxHeightDifference);
        float nextDistance = GetRandomDistance();
        currentPos.x = currentPos.x + nextDistance / 2;
        currentPos.y = currentPos.y + newHeight;
        Vector3 nextHandle = GetRandomHandle(nextDistance / 2.0f, nextDistance / 2.0f, -0.1f, 0.1f);
        AddPointToSpline(spline, index, currentPos, nextHandle);
        currentPos.x = currentPos.x + nextDistance / 2;
    }

    private void CreateLargeHill(RageSpline spline, ref Vector3 currentPos, int index)
    {
        // Triple height, and distance divided by 1.5 but never less than twice the height.
        // Example: a height of 30 becomes 90; a distance of 300 becomes 200, which beats 180; the
        // cursor moves 133.3 before the point and 100 after.
        float newHeight = GetRandomHeight(m_zoneData.SplineMinHeightDifference, m_zoneData.SplineMaxHeightDifference) * 3;
        float nextDistance = GetRandomDistance() / 1.5f;
        if (newHeight * 2 > nextDistance) {
            nextDistance = (newHeight * 2);
        }
        currentPos.x = currentPos.x + nextDistance / 1.5f;
        currentPos.y = currentPos.y + newHeight;
        Vector3 nextHandle = GetRandomHandle(nextDistance / 2.0f, nextDistance / 2.0f, -0.1f, 0.1f);
        AddPointToSpline(spline, index, currentPos, nextHandle);
        currentPos.x = currentPos.x + nextDistance / 2;
    }

    //*********************************************************************
    // Generate End
    //*********************************************************************
    private void CreateEnd(RageSpline spline, ref Vector3 currentPos, int index)
    {
        // Unlike hills and valleys, the cursor is not moved past the end point, so the next spline
        // begins exactly on it.
        float newHeight = GetRandomHeight(m_zoneData.SplineMinHeightDifference, m_zoneData.SplineMaxHeightDifference);
        float nextDistance = GetRandomDistance();
        currentPos.x = currentPos.x + nextDistance / 2;
        currentPos.y = currentPos.y + -newHeight;
        Vector3 nextHandle = GetRandomHandle(nextDistance / 2.0f, nextDistance / 2.0f, -0.1f, 0.1f);
        spline.AddPoint(index, new Vector3(currentPos.x - spline.transform.position.x, currentPos.y, currentPos.z), -nextHandle);
    }

    //*********************************************************************
    // Generate Valley
    //*********************************************************************
    private void CreateValley(RageSpline spline, ref Vector3 currentPos, int index)
    {
        // Mirror image of CreateHill: same spacing, but the point moves down.
        float newHeight = GetRandomHeight(m_zoneData.SplineMinHeightDifference, m_zoneData.SplineMaxHeightDifference);
        float nextDistance = (GetRandomDistance());
        currentPos.x = currentPos.x + nextDistance / 2;
        currentPos.y = currentPos.y + -newHeight;
        Vector3 nextHandle = GetRandomHandle(nextDistance / 2.0f, nextDistance / 2.0f, -0.1f, 0.1f);
        AddPointToSpline(spline, index, currentPos, nextHandle);
        currentPos.x = currentPos.x + nextDistance / 2;
    }

    private void CreateLargeValley(RageSpline spline, ref Vector3 currentPos, int index)
    {
        // Quadruple depth, with a distance of at least twice the depth. The handle is scaled by
        // 0.7, so handles stay at 70% of half the distance. Example: a depth of 25 becomes 100, so
        // the distance is at least 200.
        float newHeight = GetRandomHeight(m_zoneData.SplineMinHeightDifference, m_zoneData.SplineMaxHeightDifference) * 4;
        float nextDistance = GetRandomDistance();
        if (newHeight * 2 > nextDistance) {
            nextDistance = (newHeight * 2);
        }
        currentPos.x = currentPos.x + nextDistance / 2;
        currentPos.y = currentPos.y + -newHeight;
        Vector3 nextHandle = GetRandomHandle(nextDistance / 2.0f, nextDistance / 2.0f, -0.1f, 0.1f) * 0.7f;
        AddPointToSpline(spline, index, currentPos, nextHandle);
        currentPos.x = currentPos.x + nextDistance / 2;
    }

    private void AddPointToSpline(RageSpline spline, int index, Vector3 currentPos, Vector3 handle)
    {
        // Splines sit at y 0, so only x needs converting from world to local. GetRandomHandle
        // returns a negative x, so the negated handle stored here points toward +x.
        spline.AddPoint(index, new Vector3(currentPos.x - spline.transform.position.x, currentPos.y, currentPos.z), -handle);
    }

    //*********************************************************************
    // GetRandomHeight():	Returns the random height for point in spline
    // [IN]		
    //*********************************************************************
    private float GetRandomHeight(float min, float max)
    {
        // The float overload of Random.Range, so both bounds can be returned.
        return Random.Range(min, max);
    }

    private float GetRandomDistance()
    {
        return Random.Range(m_zoneData.SplineMinDistanceDifference, m_zoneData.SplineMaxDistanceDifference);
    }

    //*********************************************************************
    // GetRandomHandle():	Returns the random handle for point in spline
    // [IN]		
    //*********************************************************************
    private Vector3 GetRandomHandle(float x1, float x2, float y1, float y2)
    {
        // Handle x bounds are raised to at least 2 and 4. Callers pass equal bounds, so the handle
        // x is fixed unless the half distance is below 4.
        if (x1 < 2) {
            x1 = 2;
        }
        if (x2 < 4) {
            x2 = 4;
        }

        return new Vector3(-Random.Range(x1, x2), Random.Range(y1, y2), 0);
    }

    //*********************************************************************
    // OnDestroy():	Destroys all splines
    // [IN]		
    //*********************************************************************
    void OnDestroy()
    {
        // Destroys every cloned spline's GameObject. Entries that compare equal to null are
        // skipped.
        foreach (RageSpline temp in m_spline) {
            if (temp != null) {
                Destroy(temp.gameObject);
            }
        }
    }
}
