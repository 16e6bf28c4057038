/*
 * Runs a level of a bouncing-ball game. A timer in Update starts a spawn round every 0.625
 * seconds. Each round walks upward in rows from the bottom of the view and places pooled discs at
 * heights taken from per-level templates, until a height or template limit stops it.
 * PUtils.GetGameABTeam picks between two template families, with DefficB using the Hard variants.
 * Score, best score, current level, milestone flags and sphere skin are kept in PlayerPrefs, and
 * other scripts reach the manager through the static instance.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;

public class GameManagers : MonoBehaviour
{

    /// <summary>
    /// Set in Awake, so the last GameManagers to wake is the one every caller reaches through
    /// instance.
    /// </summary>
    public static GameManagers instance = null;


    public float VX;		// x velocity
    public float V0;		// current y velocity
    public float V1;		// big flat disc bounce velocity
    public float V2;		// middle number disc bounce velocity
    public float V3;		// normal bounce velocity
    public float velocityDrag;	// gravity acceleration
    /// <summary>
    /// Each round also shifts its new discs 10 world units further right than the previous round,
    /// because the x position is built from this count.
    /// </summary>
    public int initSumTime;	// number of spawn rounds
    /// <summary>
    /// While true, Update spawns nothing and SphereMove skips its movement. ResetGame, ReviveGame
    /// and SetGameDead set it, and RealClickStartGame clears it.
    /// </summary>
    public bool PauseMove;	// game pause
    public int score;		
    public float FractForce;	// fractrue disc spread force
    /// <summary>
    /// When set, Update returns at once, so no timed disc rounds or clouds are created.
    /// </summary>
    public bool IsGuid;	

    // for guide player
    public int GuidMiddleNum; //number of disc reached 
    private const int mEachInitTime = 3; // max number of disc initiated each time

    /// <summary>
    /// Filled by InitCubeFromPoint. ReviveGame shifts its left-half discs away, and RemoveListCube
    /// empties it on reset.
    /// </summary>
    private List<GameObject> mCubeList = new List<GameObject> (); // disc on the screen
    private List<GameObject> mPrefabList = new List<GameObject> (); // prefab
    /// <summary>
    /// Row template counter: advanced once per round and wrapped back to 1 when the level has no
    /// template for the next value.
    /// </summary>
    private int mInitTime = 0; // number of init disc 
    private float mArriveHeight = 0; // top height ball reached
    private float mTime = 0;  // init time to next disc
    private float mTimeCloud = 0; // init time to next cloud
    private bool mIsCanRevive = true; // whether revie is enabled or not
    private Vector3 mStartInitPos = Vector3.zero; // disc init position
    /// <summary>
    /// Screen-space point set through SetFirstCubeScreenPos and turned back into a world point when
    /// the revive disc is placed.
    /// </summary>
    private Vector3 mFirstCubeScreenPos = Vector3.zero; // first disc position, used for revive
    private GameObject mTempFractured = null; // fractrue disc temp obj
    private float mRanCloudInitTime = 2; // init time to next cloud
    private int mRevivePreBestScore = 0; // bestscore in last round before revive
    private int mRevivePreScore = 0; // score in last round before revive
    private int mGetScoreOnce = 0; // score in last round
    private int mMaxCombox = 0; // number of max rebound
    private float mRevivePreCostTime = 0; // cost time of a round before revive
    private float mGameStartTime = 0; // game start time
    private float mSavedGameTime = 0; // number of seconds last round totally cost
    /// <summary>
    /// Raised by InitCubeFromPoint to end the current round's row loop early. It is cleared before
    /// each round, on reset and on revive.
    /// </summary>
    protected bool mEndEachInit = false;


    /// <summary>
    /// When non-zero, ResetGame restores this score over whatever savedScore asked for.
    /// RealClickStartGame clears it.
    /// </summary>
    [HideInInspector]
    public int savedTempGameSocre = 0;



    void Awake ()
    {
        mTime = 0;
        instance = this;

        GuidMiddleNum = 0;

        mPrefabList.Clear ();
    }


    void InitGamePropertice ()
    {
        // World point 10 pixels past the right screen edge at screen depth 0. Rounds add
        // initSumTime * 10 to its x, so new discs enter from the right.
        mStartInitPos = Camera.main.ScreenToWorldPoint (new Vector3 (Screen.width + 10, 0, 0));
        mRanCloudInitTime = UnityEngine.Random.Range (1f, 2f);
    }


    public void ResetGame (bool savedScore)
    {
        PauseMove = true;
        mIsCanRevive = true;

        mTime = 0;
        initSumTime = 0;
        mMaxCombox = 0;

        mArriveHeight = 0;
        mRevivePreBestScore = 0;
        mRevivePreScore = 0;
        mGetScoreOnce = 0;
        mSavedGameTime = 0;

        mRevivePreCostTime = 0;

        mEndEachInit = false;

        // With savedScore false the score starts from zero, but a non-zero savedTempGameSocre
        // below takes precedence in either case.
        if (!savedScore) {
            score = 0;
        }

        if (savedTempGameSocre != 0) {
            score = savedTempGameSocre;
        }

        InitGamePropertice ();

        RefreshLable ();

        // Order matters: RemoveListCube despawns from the current level's pool first, and only
        // then does InitSpawnPool build a pool if the level has none yet.
        RemoveListCube ();
        RefreshBestLabel ();
        InitSpawnPool ();
    }


    /// <summary>
    /// Adds the span since mGameStartTime to the running total, then snapshots that total as the
    /// time spent before the revive.
    /// </summary>
    public void SetRevivePreCostTime ()
    {
        mSavedGameTime += Time.realtimeSinceStartup - mGameStartTime;
        mRevivePreCostTime = mSavedGameTime;
    }


    public void RealClickStartGame ()
    {
        PauseMove = false;
        savedTempGameSocre = 0;
        // realtimeSinceStartup keeps counting regardless of timeScale, so elapsed play time is
        // measured in wall-clock seconds.
        mGameStartTime = Time.realtimeSinceStartup;

        mSavedGameTime = 0;
    }


    /// <summary>
    /// Stores the total score in mRevivePreBestScore and the points gathered since the last reset
    /// in mRevivePreScore. It then disables further revives until a reset or the next level, clears
    /// the left half of the screen, and returns the new starting disc, or null if InitCubeFromPoint
    /// refuses it.
    /// </summary>
    public GameObject ReviveGame ()
    {
        mRevivePreBestScore = score;
        mRevivePreScore = mGetScoreOnce;

        mEndEachInit = false;

        PauseMove = true;
        mIsCanRevive = false;
        RemovedLeftScreenCube ();
        GameObject firstCube = InitReviveFirstCube ();
        return firstCube;
    }

    protected void RemovedLeftScreenCube ()
    {
        foreach (GameObject eachDisc in mCubeList) {
            // Discs at or left of the screen centre are moved 1000 world units left rather than
            // despawned, so they remain in mCubeList.
            if (Camera.main.WorldToScreenPoint (eachDisc.transform.position).x <= (Screen.width / 2))
                eachDisc.transform.position = new Vector3 (eachDisc.transform.position.x - 1000, eachDisc.transform.position.y, eachDisc.transform.position.z);
        }
        if (GameObject.Find ("StartBlock")) {
            Destroy (GameObject.Find ("StartBlock"));
        }
    }


    protected GameObject InitReviveFirstCube ()
    {
        // Converts the stored screen position with the current camera, so the disc appears where
        // the first disc was on screen even if the camera has moved.
        Vector3 minPoint = Camera.main.ScreenToWorldPoint (mFirstCubeScreenPos);

        GameObject disc = null;

        if (PUtils.GetGameABTeam () == PUtils.GameABTeam.DefficB) {
            GameCardHardTemplate cardTemplate = GameCardHardTemplate.Tem (string.Format ("Card{0:D3}", GetGameLevel ()));

            // The id is -1, so GetCubeSpeed returns 0 unless a speed template is keyed "-1".
            disc = InitCubeFromPoint (cardTemplate.revive, minPoint, -1);
        } else {
            GameCardTemplate cardTemplate = GameCardTemplate.Tem (string.Format ("Card{0:D3}", GetGameLevel ()));
            disc = InitCubeFromPoint (cardTemplate.revive, minPoint, -1);
        }

        return disc;
    }


    protected void RemoveListCube ()
    {
        // Only the references are dropped here. The objects return to the pool through DespawnAll
        // below, and only for the current level's pool name.
        while (mCubeList.Count > 0) {
            GameObject disc = mCubeList [0];
            mCubeList.Remove (disc);
        }
        mCubeList.Clear ();

        PathologicalGames.SpawnPool spawnPool = null;
        string poolname = string.Format ("Spawn{0:D3}", GetGameLevel ());
        PathologicalGames.PoolManager.Pools.TryGetValue (poolname, out spawnPool);
        
        if (spawnPool) {
            spawnPool.DespawnAll ();
        }
    }

    public void RemoveCubeFromList (GameObject go)
    {
        if (mCubeList.Contains (go)) {
            mCubeList.Remove (go);
        }

    }


    void Update ()
    {
        if (IsGuid) {
            return;
        }
        
        if (PauseMove)
            return;

        mTime += Time.deltaTime;

        // mTime is set to 0 rather than reduced by 0.625, so any time beyond the interval is
        // dropped, and at most one round runs per frame.
        if (mTime >= 0.625f) {
            mTime = 0;
            initSumTime++;
            mEndEachInit = false;
            InitCubeFromTemplate ();
        }

        mTimeCloud += Time.deltaTime;
        // The cloud interval is re-rolled to a value between 1 and 2 seconds after each cloud.
        if (mTimeCloud >= mRanCloudInitTime) {
            mTimeCloud = 0;
            mRanCloudInitTime = UnityEngine.Random.Range (1f, 2f);
            InitRandomCloud ();
        }
    }

    /// <summary>
    /// Runs two rounds at once, so discs exist before the timer's first round in Update.
    /// </summary>
    public void InitCubeFromStartState ()
    {
        int times = 2;

        for (int i=0; i<times; i++) {
            initSumTime++;
            mEndEachInit = false;
            InitCubeFromTemplate ();
        }
    }

    protected void InitRandomCloud ()
    {
        GameObject cloud = GameObject.Find ("Art");
        if (!cloud)
            return;

        GameObject parent = GameObject.Find ("Sphere");
        if (!parent)
            return;


        // Integer Random.Range excludes its upper bound, so the name is Cloud01, Cloud02 or
        // Cloud03.
        string cloudUrl = "UI/Prefab/Cloud/" + string.Format ("Cloud{0:D2}", UnityEngine.Random.Range (1, 4));
        GameObject obj = WJUtils.InstantiatePrefab (cloudUrl, GameObject.Find ("Art"));
        
        Vector3 screenPos = Camera.main.WorldToScreenPoint (parent.transform.position);
        // Places the cloud 2 to 3.5 screen widths right and 1.5 to 2.5 screen heights up at the
        // sphere's depth, then flattens z to 0.
        Vector3 worldPos = Camera.main.ScreenToWorldPoint (new Vector3 (Screen.width * UnityEngine.Random.Range (2.0f, 3.5f), Screen.height * UnityEngine.Random.Range (1.5f, 2.5f), screenPos.z));
        obj.transform.position = new Vector3 (worldPos.x, worldPos.y, 0);

        DestoryTimer time = obj.AddComponent<DestoryTimer> ();
        time.destoryTime = 20;
    }


    protected void InitCubeFromTemplate ()
    {
        GameObject sphere = GameObject.Find ("Sphere");
        if (!sphere)
            return;

        mInitTime++;

        // The key is the level followed by a three-digit counter; for example, level 2 and counter
        // 7 give "2007". The presence check looks in CubeInitTemplate for both teams.
        string key = string.Format (GetGameLevel().ToString() + "{0:D3}", mInitTime);

        if (!CubeInitTemplate.Dic ().ContainsKey (key)) {
            mInitTime = 1;
            key = string.Format (GetGameLevel().ToString() + "{0:D3}", mInitTime);
        }

        Vector3 screenPos = Camera.main.WorldToScreenPoint (sphere.transform.position);
        // World point of the bottom-left screen corner at the sphere's depth. Its y is the lowest
        // height a row may start from.
        Vector3 minPoint = Camera.main.ScreenToWorldPoint (new Vector3 (0, 0, screenPos.z));
        
        string gameLevelKey = string.Format ("Card{0:D3}", GetGameLevel ());
        int eachNum = (PUtils.GetGameABTeam () == PUtils.GameABTeam.DefficB) ? GameCardHardTemplate.Tem (gameLevelKey).number : GameCardTemplate.Tem (gameLevelKey).number;
        float eachHeight = (PUtils.GetGameABTeam () == PUtils.GameABTeam.DefficB) ? GameCardHardTemplate.Tem (gameLevelKey).height : GameCardTemplate.Tem (gameLevelKey).height;;
        TargetScript target = GameObject.Find ("Target").GetComponent<TargetScript> ();
        
        int index = GetStartPosIndex (minPoint);
        int eleheightSum = 0;

        Debug.LogFormat ("------start init cube time is {0}-----------", index);
        // eleheightSum counts only rows that spawned. The loop ends when those rows times a row
        // height (eachNum * eachHeight) exceed TargetHeight, or when mEndEachInit is raised. For
        // example, eachNum 4, eachHeight 5 and TargetHeight 100 stop after six counted rows, since
        // 5 * 20 = 100 is not above 100 but 6 * 20 = 120 is.
        while (true) {
            if (mEndEachInit)
                break;
            if (eleheightSum * eachNum * eachHeight > target.TargetHeight)
                break;
            eleheightSum += InitOnceCubeList (key, index, minPoint);
            index++;
        }

    }

    /// <summary>
    /// Returns the smallest i from 1 to 3000 whose row top, i * eachNum * eachHeight, reaches
    /// minPoint.y, or 1 if none does. With a 20-unit row, minPoint.y 45 gives 3 (60 ≥ 45), and any
    /// value at or below 20 gives 1.
    /// </summary>
    protected int GetStartPosIndex (Vector3 minPoint)
    {
        string gameLevelKey = string.Format ("Card{0:D3}", GetGameLevel ());
        int eachNum = (PUtils.GetGameABTeam () == PUtils.GameABTeam.DefficB) ? GameCardHardTemplate.Tem (gameLevelKey).number : GameCardTemplate.Tem (gameLevelKey).number;
        float eachHeight = (PUtils.GetGameABTeam () == PUtils.GameABTeam.DefficB) ? GameCardHardTemplate.Tem (gameLevelKey).height : GameCardTemplate.Tem (gameLevelKey).height;;
        for (int i=1; i<=3000; i++) {
            if ((i * eachNum * eachHeight) >= minPoint.y) {
                return i;
            }
        }
        return 1;
    }


    protected int InitOnceCubeList (string key, int index, Vector3 minPoint)
    {
        string gameLevelKey = string.Format ("Card{0:D3}", GetGameLevel ());
        int eachNum = (PUtils.GetGameABTeam () == PUtils.GameABTeam.DefficB) ? GameCardHardTemplate.Tem (gameLevelKey).number : GameCardTemplate.Tem (gameLevelKey).number;
        float eachHeight = (PUtils.GetGameABTeam () == PUtils.GameABTeam.DefficB) ? GameCardHardTemplate.Tem (gameLevelKey).height : GameCardTemplate.Tem (gameLevelKey).height;;
        // A row whose top is still below the screen bottom places nothing and returns 0, so it
        // does not count toward the round's height limit.
        if (index * eachNum * eachHeight < minPoint.y) {
            return 0;
        }

        int mInitNum = 0;
        if (PUtils.GetGameABTeam () == PUtils.GameABTeam.DefficB) {
            CubeInitHardTemplate temp = CubeInitHardTemplate.Tem (key);
            // Integer Random.Range excludes maxNum, so minNum 1 and maxNum 3 yield 1 or 2 discs.
            mInitNum = UnityEngine.Random.Range (temp.minNum, temp.maxNum);
        } else {
            CubeInitTemplate temp = CubeInitTemplate.Tem (key);
            mInitNum = UnityEngine.Random.Range (temp.minNum, temp.maxNum);
        }

        List<int> mInitIdArray = new List<int> ();
        for (int j=1; j<=eachNum; j++) {
            mInitIdArray.Add (j);
        }
        // Shuffles slots 1..eachNum by sorting on fresh Guids. Taking the first mInitNum entries
        // gives distinct slots, so no two discs in a row share a height.
        mInitIdArray = mInitIdArray.Select (id => new {id, newID = Guid.NewGuid ()}).OrderBy (item => item.newID).Select (item => item.id).ToList ();

        for (int i = 0; i < mInitNum; i++) {
            int into = mInitIdArray [i];
            // Draws a key from the normal template, then for DefficB replaces it with a draw from
            // the Hard template, so that team draws twice.
            string enteyKey = GetRamdomCubeKey (CubeInitTemplate.Tem (key).cubeKeys, CubeInitTemplate.Tem (key).Weight);
            if (PUtils.GetGameABTeam () == PUtils.GameABTeam.DefficB) {
                enteyKey = GetRamdomCubeKey (CubeInitHardTemplate.Tem (key).cubeKeys, CubeInitHardTemplate.Tem (key).Weight);
            }
            // x moves 10 units right per round from mStartInitPos.x, and y is the slot height from
            // GetCubePositionY. The row still returns 1 when InitCubeFromPoint rejects its discs.
            InitCubeFromPoint (enteyKey, new Vector3 (initSumTime * 10f + mStartInitPos.x, GetCubePositionY (index, eachNum * eachHeight, into, eachHeight), 0), into);
        }
        return 1;
    }


    /// <summary>
    /// Looks up speed by slot id in SpeedTemplate for NormalA or in SpeedHardTemplate for DefficB.
    /// A missing id, or any other team, gives 0.
    /// </summary>
    public float GetCubeSpeed (int id)
    {
        if (SpeedTemplate.Dic ().ContainsKey (id.ToString ()) && PUtils.GetGameABTeam () == PUtils.GameABTeam.NormalA) {
            return SpeedTemplate.Tem (id.ToString ()).speed;
        } else if (SpeedHardTemplate.Dic ().ContainsKey (id.ToString ()) && PUtils.GetGameABTeam () == PUtils.GameABTeam.DefficB) {
            return SpeedHardTemplate.Tem (id.ToString ()).speed;
        } else {
            return 0;
        }
    }


    /// <summary>
    /// Three refusals also raise mEndEachInit and stop the round: a point more than 150 units above
    /// the sphere, a point within 2 units of the target height, or an unknown disc key. A missing
    /// pool returns null without stopping the round.
    /// </summary>
    public GameObject InitCubeFromPoint (string cKey, Vector3 point, int id)
    {
        GameObject sphere = GameObject.Find ("Sphere");
        TargetScript target = GameObject.Find ("Target").GetComponent<TargetScript> ();

        if (point.y > sphere.transform.position.y + 150f) {
            mEndEachInit = true;
            return null;
        }
        
        if (point.y > target.TargetHeight - 2.0f) {
            //落球继续下落 不生成新的砝码
            mEndEachInit = true;
            return null;
        }

        if (!CubeTemplate.Dic ().ContainsKey (cKey)) {
            mEndEachInit = true;
            return null;
        }

        string poolname = string.Format ("Spawn{0:D3}", GetGameLevel ());
        PathologicalGames.SpawnPool spawnPool = null;
        PathologicalGames.PoolManager.Pools.TryGetValue (poolname, out spawnPool);
        
        if (!spawnPool) {
            return null;
        }
        
        GameObject entey;
        // The spawned disc is parented under Art and set active. It receives its template's key
        // and bounce flag, auto-delete, and its slot speed, then is tracked in mCubeList.
        entey = spawnPool.Spawn (cKey).gameObject;
        entey.transform.parent = GameObject.Find ("Art").transform;
        entey.transform.position = point;
        entey.SetActive (true);

        CubeTemplate temp = CubeTemplate.Tem (cKey);
        CubeScript cSc = entey.GetComponent<CubeScript> ();
        cSc.CubeKey = temp.key;
        cSc.isBounce = temp.bounce;
        cSc.isAutoDelete = true;
        cSc.Speed = GetCubeSpeed (id);
        

        entey.GetComponent<Collider> ().enabled = true;
        mCubeList.Add (entey);

        return entey;
    }

    /// <summary>
    /// Rows count from 1, so row 1 starts at y 0, and the slot id offsets within the row. For
    /// example, index 3, row height 20, id 2 and eachHeight 5 give 2 * 20 + 2 * 5 = 50.
    /// </summary>
    public float GetCubePositionY (int index, float height, int id, float eachHeight)
    {
        float eastTime = (index - 1) * height;
        return eastTime + id * eachHeight;
    }

    /// <summary>
    /// Weights are read as running totals, with the last entry as the total, and keys must line up
    /// one-to-one with them. With weights "30,70,100", a draw of 0–30 picks the first key, 31–70
    /// the second and 71–99 the third. If nothing matches, index stays 0.
    /// </summary>
    public string GetRamdomCubeKey (string cubeKeys, string cubeWeight)
    {
        string[] keys = cubeKeys.Split (',');
        string[] weights = cubeWeight.Split (',');
        int index = 0;
        int totalWeight = int.Parse (weights [weights.Length - 1]);

        int ran = UnityEngine.Random.Range (0, totalWeight);
        for (int i=0; i<weights.Length; i++) {
            if (ran <= int.Parse (weights [i])) {
                index = i;
                break;
            }
        }
        return keys [index];
    }


    /// <summary>
    /// Returns whether the new score beats the best score stored before this call, since
    /// setBestScore runs after the comparison. Each milestone from 100 to 20000 is reported at most
    /// once per device: its PlayerPrefs flag is set before the report, and a jump across several
    /// thresholds reports each one in this call.
    /// </summary>
    public bool addScore (int number)
    {
        mGetScoreOnce += number;
        score += number;
        bool isMax = score > GetBestScore ();
        RefreshLable ();
        setBestScore (score);
        
        if (score >= 100 && IsFirstArrivedScore (100)) {
            SetHavedArrivedScore (100);
            MTHelper.TrackAppsflyerAndFacebook ("100 score reached");
        }

        if (score >= 200 && IsFirstArrivedScore (200)) {
            SetHavedArrivedScore (200);
            MTHelper.TrackAppsflyerAndFacebook ("200 score reached");
        }
        
        if (score >= 300 && IsFirstArrivedScore (300)) {
            SetHavedArrivedScore (300);
            MTHelper.TrackAppsflyerAndFacebook ("300 score reached");
        }
        
        if (score >= 500 && IsFirstArrivedScore (500)) {
            SetHavedArrivedScore (500);
            MTHelper.TrackAppsflyerAndFacebook ("500 score reached");
        }
        
        if (score >= 1000 && IsFirstArrivedScore (1000)) {
            SetHavedArrivedScore (1000);
            MTHelper.TrackAppsflyerAndFacebook ("1000 score reached");
        }
        
        if (score >= 2000 && IsFirstArrivedScore (2000)) {
            SetHavedArrivedScore (2000);
            MTHelper.TrackAppsflyerAndFacebook ("2000 score reached");
        }
        
        if (score >= 5000 && IsFirstArrivedScore (5000)) {
            SetHavedArrivedScore (5000);
            MTHelper.TrackAppsflyerAndFacebook ("5000 score reached");
        }
        
        if (score >= 10000 && IsFirstArrivedScore (10000)) {
            SetHavedArrivedScore (10000);
            MTHelper.TrackAppsflyerAndFacebook ("10000 score reached");
        }
        
        if (score >= 20000 && IsFirstArrivedScore (20000)) {
            SetHavedArrivedScore (20000);
            MTHelper.TrackAppsflyerAndFacebook ("20000 score reached");
        }
        
        return isMax;
    }
    
    public bool IsFirstArrivedScore (int score)
    {
        // Flags default to 0, so a milestone that was never recorded counts as first.
        return PlayerPrefs.GetInt (string.Format ("fArrivedScore{0}", score), 0) == 0;
    }
    
    public void SetHavedArrivedScore (int score)
    {
        PlayerPrefs.SetInt (string.Format ("fArrivedScore{0}", score), 1);
        PlayerPrefs.Save ();
    }

    public int GetGameLevel ()
    {
        // Level 0 is the default. InitSpawnPool builds no pool for it, so no discs spawn until the
        // stored level is at least 1.
        return PlayerPrefs.GetInt ("gameLevel", 0);
    }

    public int GetSphereBaseScore ()
    {
        // Uses the normal card for NormalA and the Hard card for every other team.
        string key = string.Format ("Card{0:D3}", GetGameLevel ());
        if (PUtils.GetGameABTeam () == PUtils.GameABTeam.NormalA) {
            return GameCardTemplate.Tem (key).score;
        } else {
            return GameCardHardTemplate.Tem (key).score;
        }
    }

    public void RefreshLable ()
    {
        UILabel label = GameObject.Find ("Score").GetComponent<UILabel> ();
        if (label) {
            label.text = score.ToString ();
        }
    }

    /// <summary>
    /// Shows the stored best score on the Score label, not the Best label.
    /// </summary>
    public void RefresBestScore ()
    {
        int bestscore = PlayerPrefs.GetInt ("bestScore", 0);
        UILabel label = GameObject.Find ("Score").GetComponent<UILabel> ();
        label.text = bestscore.ToString ();
    }

    public void RefreshSphereArrivedHeight (float height)
    {
        // Keeps the highest y reported and forwards only new highs to GameLevel.
        if (height > mArriveHeight) {
            mArriveHeight = height;

            GameLevel ground = GameObject.Find ("GameLevel").GetComponent<GameLevel> ();
            if (ground)
                ground.RefreshGameArrivedHeight (mArriveHeight);
        }
    }

    public void SetGameDead ()
    {
        PauseMove = true;
    }


    /// <summary>
    /// Re-enables revive and advances the stored level unless IsMaxGameLevel reports the end. That
    /// check looks only in GameCardTemplate for the next card.
    /// </summary>
    public void GotoNextLevel ()
    {
        mIsCanRevive = true;

        if (!IsMaxGameLevel ()) {
            PlayerPrefs.SetInt ("gameLevel", GetGameLevel () + 1);
            PlayerPrefs.Save ();
        }
    }

    public bool IsMaxGameLevel ()
    {
        string key = string.Format ("Card{0:D3}", GetGameLevel () + 1);
        return !GameCardTemplate.Dic ().ContainsKey (key);
    }

    public int GetBestScore ()
    {
        int bestscore = PlayerPrefs.GetInt ("bestScore", 0);
        return bestscore;
    }

    public void setBestScore (int score)
    {
        if (score > GetBestScore ()) {
            PlayerPrefs.SetInt ("bestScore", score);
            PlayerPrefs.Save ();
        }
    }

    public void RefreshBestLabel ()
    {
        if (GameObject.Find ("Best")) {
            UILabel label = GameObject.Find ("Best").GetComponent<UILabel> ();
            if (label) {
                label.text = string.Format (StringsTemplate.Tem ("@1014").text, GetBestScore ());
            }
        }
    }

    public bool IsCanRevive ()
    {
        return mIsCanRevive;
    }

    public void setHavedRevive ()
    {
        mIsCanRevive = false;
    }


    //保存当前球样式
    public int GetSelectSphereSkin ()
    {
        return PlayerPrefs.GetInt ("SphereSkin", 1);
    }
    
    public void SetSelectSphereSkin (int index)
    {
        PlayerPrefs.SetInt ("SphereSkin", index);
        PlayerPrefs.Save ();
    }

    #region Revive part


    //复活第一个砝码位置
    public void SetFirstCubeScreenPos (Vector3 pos)
    {
        mFirstCubeScreenPos = pos;
    }


    /// <summary>
    /// One object slot is shared, so a second call within 0.01 seconds replaces it. The first
    /// invocation explodes the newer object and clears the slot, and the second invocation then
    /// finds nothing.
    /// </summary>
    public void InvokePlayFractured (GameObject obj)
    {   
        mTempFractured = obj;
        
        Invoke ("PlayFracturedExplode", 0.01f);
    }

    protected void PlayFracturedExplode ()
    {
        if (mTempFractured && mTempFractured.GetComponent<FracturedObject> ()) {
            FracturedObject fractured = mTempFractured.GetComponent<FracturedObject> ();
            if (fractured)
                fractured.Explode (fractured.transform.position, FractForce);
            
            mTempFractured = null;
        }
    }

    #endregion


    public int GetRevivePreBestScore ()
    {
        return mRevivePreBestScore;
    }

    public int GetRevivePreScore ()
    {
        return mRevivePreScore;
    }

    public int GetScoreOnce ()
    {
        return mGetScoreOnce;
    }

    /**
     *  最大连击次数 
     */
    public void setMaxComboxNumber (int number)
    {
        // Keeps the largest combo seen. ResetGame sets it back to 0.
        if (number > mMaxCombox) {
            mMaxCombox = number;
        }
    }

    public int getMaxComboxNumber ()
    {
        return mMaxCombox;
    }

    public float GetRevivePreCostTime ()
    {
        return mRevivePreCostTime;
    }

    public float GetGameStartTime ()
    {
        return mGameStartTime;
    }

    /**
     *   保存游戏已进行时间 
     */
    public void SaveGameCostTimeEnterBackground ()
    {
        // Adds the span since mGameStartTime to mSavedGameTime. OnEnterIntoGame moves that mark,
        // so the next span is counted only from the new mark.
        mSavedGameTime += Time.realtimeSinceStartup - mGameStartTime;
    }


    public void ApplicationEnterBackground ()
    {
        GameObject gState = GameObject.Find ("Pause");
        if (gState) {
            gState.GetComponent<PauseDialog> ().ShowDialog ();
        }
    }

    public void OnEnterIntoGame ()
    {
        mGameStartTime = Time.realtimeSinceStartup;
    }


    public float GetSavedGameTime ()
    {
        return mSavedGameTime;
    }


    #region Spawn part


    public void InitSpawnPool ()
    {
        // Builds the pool for the current level once: levels at or below 0, and a pool already
        // registered under SpawnNNN, return early.
        if (GetGameLevel () <= 0)
            return;


        string poolname = string.Format ("Spawn{0:D3}", GetGameLevel ());
        if (PathologicalGames.PoolManager.Pools.ContainsKey (poolname)) {
            return;
        }

        //清除之前的pools
        PathologicalGames.SpawnPool spawnPool = null;
        string pName = string.Format ("Spawn{0:D3}", GetGameLevel () - 1);
        PathologicalGames.PoolManager.Pools.TryGetValue (pName, out spawnPool);

        // Before creating the new pool, this despawns and destroys the previous level's pool,
        // destroys every registered pool, the prefab copies held in mPrefabList, and the previous
        // level's SpawnNNNPool object.
        if (spawnPool) {
            spawnPool.DespawnAll ();            
            Destroy (spawnPool);
        }
        PathologicalGames.PoolManager.Pools.DestroyAll ();
        
        while (mPrefabList.Count > 0) {
            GameObject go = mPrefabList [0];
            mPrefabList.Remove (go);
            Destroy (go);
        }
        mPrefabList.Clear ();

        string pool = string.Format ("Spawn{0:D3}Pool", GetGameLevel () - 1);
        if (GameObject.Find (pool)) {
            Destroy (GameObject.Find (pool));
        }


        // Generate a SpawnPool
        PathologicalGames.SpawnPool _spawnPool = PathologicalGames.PoolManager.Pools.Create (poolname);
        _spawnPool.group.parent = gameObject.transform.parent;
        _spawnPool.poolName = poolname;
        
        //Add Standard Template Prefabs
        string subKey = string.Format (GetGameLevel().ToString() + "{0:D3}", 1);
        // Only the keys of the level's first row template ("<level>001") get prefab pools. Each
        // prefab copy is parked at x -9000 and kept in mPrefabList, so the next level switch can
        // destroy it.
        string url = (PUtils.GetGameABTeam () == PUtils.GameABTeam.DefficB) ? CubeInitHardTemplate.Tem (subKey).cubeKeys : CubeInitTemplate.Tem (subKey).cubeKeys;
        string[] keys = url.Split (',');

        for (int i=0; i<keys.Length; i++) {
            CubeTemplate temp = CubeTemplate.Tem (keys [i]);
            string t = "Entities/Item/Prefab/" + temp.prefab;
            GameObject go = Instantiate (Resources.Load (t)) as GameObject;
            go.name = keys [i];
            go.transform.position = new Vector3 (-9000, 0, 0);
            
            PathologicalGames.PrefabPool prefabPool = new PathologicalGames.PrefabPool (go.transform);
            // Each pool preloads 10 instances and culls despawned ones above 120 after a 5-second
            // delay.
            prefabPool.preloadAmount = 10;
            prefabPool.cullDespawned = true;
            prefabPool.cullAbove = 120;
            prefabPool.cullDelay = 5;
            prefabPool.limitInstances = false;
            prefabPool.limitAmount = 120;
            prefabPool.limitFIFO = true;
            prefabPool.prefab.name = keys [i];
            _spawnPool._perPrefabPoolOptions.Add (prefabPool);
            _spawnPool.CreatePrefabPool (prefabPool);
            
            mPrefabList.Add (go);
        }
    }
    #endregion

}
