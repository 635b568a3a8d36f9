/*
 * Runs a single level of a side-scrolling shooter as a Unity MonoBehaviour. Awake initialises the
 * shared managers, takes a snapshot of the player's stats, sets this level's spawn limits and boss
 * choice from GameManager.currentLevel, and schedules the timed spawners and the achievement
 * check. Update then drives a state machine held in the static field state: an opening fade leads
 * to playing or boss info, play ends through CheckFinalLevel, and the next-level state fades out
 * and loads the next level. The counters are public statics, so they are reachable without a
 * reference to this component.
 */
using System;
using UnityEngine;

[Serializable]
public class Simulator : MonoBehaviour
{
    /// <summary>
    /// State codes are plain ints with distinct values 0 to 10, compared against the static field
    /// state, so adding a state needs a new unused number.
    /// </summary>
    [NonSerialized]

    public static int STATE_OPENING = 0;

    [NonSerialized]

    public static int STATE_PLAYING = 1;

    [NonSerialized]

    public static int STATE_LEVEL_COMPLETED = 2;

    [NonSerialized]

    public static int STATE_NEXT_LEVEL = 3;

    [NonSerialized]

    public static int STATE_BACK_TO_MENU = 4;

    [NonSerialized]

    public static int STATE_GAME_COMPLETED = 5;

    [NonSerialized]

    public static int STATE_PAUSED = 6;

    [NonSerialized]

    public static int STATE_BOSS_INFO = 7;

    [NonSerialized]

    public static int STATE_SAVE_PROGRESS = 8;

    [NonSerialized]

    public static int STATE_POST = 9;

    [NonSerialized]

    public static int STATE_RETRY = 10;

    [NonSerialized]

    public static int SCORE_SUBMARINE = 10;

    [NonSerialized]

    public static int SCORE_BOSS = 34;

    /// <summary>
    /// 256 and 512 are each a single bit (1&lt;&lt;8 and 1&lt;&lt;9), so the two values can be
    /// OR-ed together without overlapping.
    /// </summary>
    [NonSerialized]

    public static int LAYER_SUBMARINE = 256;

    [NonSerialized]

    public static int LAYER_SHIP = 512;

    /// <summary>
    /// GetSubmarineX draws an int in SIDE_LEFT..SIDE_RIGHT and compares the result against these.
    /// </summary>
    [NonSerialized]

    public static int SIDE_LEFT = 0;

    [NonSerialized]

    public static int SIDE_RIGHT = 1;

    /// <summary>
    /// Lane indices compared against the random lane drawn in GetSubmarineY.
    /// </summary>
    [NonSerialized]

    public static int WAY_0 = 0;

    [NonSerialized]

    public static int WAY_1 = 1;

    [NonSerialized]

    public static int WAY_2 = 2;

    /// <summary>
    /// Used in Awake: the level is taken modulo twice this (100) before the boss digit is read, so
    /// level 140 picks its boss as level 40 does.
    /// </summary>
    [NonSerialized]

    public static int LEVELS_PER_ROUND = 50;

    /// <summary>
    /// Spawning stops while this many units are active, but a squadron adds all its planes at once,
    /// so the active count can rise past 4 (for example, 3 active plus a 3-plane squadron gives 6).
    /// </summary>
    [NonSerialized]

    public static int SUBMARINES_AT_ONCE_LIMIT = 4;

    /// <summary>
    /// Total units the level requires; CheckFinalLevel ends the level only when SUBMARINES_DEFEATED
    /// equals this exactly. Awake sets it, and regular bosses raise it.
    /// </summary>
    [NonSerialized]

    public static int SUBMARINES_LEVEL_LIMIT;

    /// <summary>
    /// Raised by a squadron's plane count when it spawns; compared against
    /// SUBMARINES_AT_ONCE_LIMIT.
    /// </summary>
    [NonSerialized]

    public static int SUBMARINES_ACTIVES;

    [NonSerialized]

    public static int SUBMARINES_GENERATED;

    [NonSerialized]

    public static int SUBMARINES_DEFEATED;

    [NonSerialized]

    public static int BOSS_DEFEATED = 0;

    /// <summary>
    /// Reset to 0 in Awake; CheckAchievement unlocks accuracy achievements at 10 and at 20.
    /// </summary>
    [NonSerialized]

    public static int SCORE_BONUS;

    /// <summary>
    /// Spawn x positions of ±25 lie outside the ±20 bounds. A unit spawned at x &gt;=
    /// CREATION_RIGHT is sent left, and any other is sent right.
    /// </summary>
    [NonSerialized]

    public static float CREATION_RIGHT = 25;

    [NonSerialized]

    public static float CREATION_LEFT = -25;

    [NonSerialized]

    public static float BOUND_RIGHT = 20;

    [NonSerialized]

    public static float BOUND_LEFT = -20;

    [NonSerialized]

    public static float BOUND_TOP = 20;

    [NonSerialized]

    public static float BOUND_BOTTOM = 10;

    [NonSerialized]

    public static bool IS_PERFECT;

    [NonSerialized]

    public static bool SHIP_ALIVE;

    /// <summary>
    /// Both counters are reset in Awake and read by CheckAchievement against thresholds of 3 and
    /// 10.
    /// </summary>
    [NonSerialized]

    public static int NUCLEAR_DESTROYED;

    [NonSerialized]

    public static int COUNTER_EFFECTIVE;

    /// <summary>
    /// While playing, a frame that finds both flags set clears only bigBombFirst, and the following
    /// frame clears bigBomb, so bigBomb stays set across two Update calls.
    /// </summary>
    [NonSerialized]

    public static bool bigBomb;

    [NonSerialized]

    public static bool bigBombFirst;

    /// <summary>
    /// Set to the score at level start; CheckFinalLevel waits until GameManager.currentScore equals
    /// this value before completing the level.
    /// </summary>
    [NonSerialized]

    public static int desireScore;

    /// <summary>
    /// Current game state, shared statically and compared with the STATE_ codes above.
    /// </summary>
    [NonSerialized]

    public static int state;

    public GUITextureControl fade;

    public GUITextControl loading;

    public GUITextControl levelInfo;

    public GameObject submarine_0;

    public GameObject submarine_1;

    public GameObject submarine_2;

    public GameObject submarine_3;

    public GameObject submarine_4;

    public GameObject submarine_bonus;

    public GameObject boss_1;

    public GameObject boss_2;

    public GameObject boss_3;

    public GameObject boss_4;

    public GameObject boss_5;

    public GameObject boss_6;

    public GameObject boss_7;

    public GameObject boss_8;

    public GameObject boss_9;

    public GameObject boss_10;

    /// <summary>
    /// Computed in Awake from the level number and used by GenerateBoss to choose which boss prefab
    /// to spawn.
    /// </summary>
    [NonSerialized]

    public int bossLevel;

    public bool isBossLevel;

    /// <summary>
    /// Stats snapshotted in Awake at level start; CheckAchievement compares current lives against
    /// initialLifesThisLevel.
    /// </summary>
    public int initialScoreThisLevel;

    public int initialLifesThisLevel;

    public int initialCountersThisLevel;

    public int initialNuclearsThisLevel;

    public GameObject canvasGUI;

    private float sideLeft;

    private float sideRight;

    /// <summary>
    /// Lane heights 5, 0 and -1.5; GetSubmarineY draws between adjacent pairs of these.
    /// </summary>
    private float way_0_Y;

    private float way_1_Y;

    private float way_2_Y;

    /// <summary>
    /// Period in seconds of the repeating GenerateSubmarine call.
    /// </summary>
    private float rate;

    private bool isMiniBossLevel;

    /// <summary>
    /// Keeps the per-frame next-level branch of Update from scheduling NextLevel more than once.
    /// </summary>
    private bool nextLevelRequest;

    private bool scoreDuplication;

    private bool requestFinishLevel;

    private bool showedPerfect;

    private bool playedLevelCompleted;

    private bool allowCheckAchievement;

    /// <summary>
    /// Highest score already submitted, starting at 0, so any higher score is sent once.
    /// </summary>
    private int submittedScore;

    public virtual void  Awake()
    {
        // The managers must be initialised before the GameManager values below are read.
        GameManager.Initialize();
        TextLibrary.Initialize();
        WindowManager.Initialize();

        initialScoreThisLevel = GameManager.currentScore;
        initialLifesThisLevel = GameManager.currentLifes;
        initialCountersThisLevel = GameManager.currentCounters;
        initialNuclearsThisLevel = GameManager.currentNuclears;

        scoreDuplication = false;
        requestFinishLevel = false;
        showedPerfect = false;
        SHIP_ALIVE = true;
        playedLevelCompleted = false;
        SCORE_BONUS = 0;
        IS_PERFECT = true;

        // Four units per level number; for example, level 7 requires 28 defeats.
        SUBMARINES_LEVEL_LIMIT = GameManager.currentLevel * 4;
        SUBMARINES_GENERATED = 0;
        SUBMARINES_ACTIVES = 0;
        SUBMARINES_DEFEATED = 0;

        // Every tenth level (10, 20, 30, …) is a boss level.
        isBossLevel = GameManager.currentLevel % 10 == 0;

        bossLevel = CustomTools.GetFirstDecimalDigit(GameManager.currentLevel % (LEVELS_PER_ROUND * 2));

        // Mini-boss is decided by bossLevel alone, independently of isBossLevel.
        isMiniBossLevel = bossLevel == 4;

        if (isBossLevel && !isMiniBossLevel)
        {
            // GenerateBoss has no case 0, so a 0 digit on a boss level above level 1 is mapped to
            // boss 5.
            if (bossLevel == 0 && GameManager.currentLevel > 1)
                bossLevel = 5;
        }
        else if (isMiniBossLevel)
        {
            // Mini-boss levels need 1.5 times the level number, truncated; for example, level 45
            // gives 67.
            SUBMARINES_LEVEL_LIMIT = (int)(GameManager.currentLevel * 1.5F);
        }

        this.sideLeft = -10;
        this.sideRight = -this.sideLeft;
        this.way_0_Y = 5;
        this.way_1_Y = 0;
        this.way_2_Y = -1.5F;
        this.rate = 4;
        desireScore = GameManager.currentScore;

        // The fade starts fully covering the screen, so the opening state can fade it away.
        this.fade.SetColorOn();

        // Only full boss levels get a scheduled boss, spawned 2 seconds in; mini-boss levels get
        // theirs from GenerateSubmarine.
        if (isBossLevel && !isMiniBossLevel)
            this.Invoke("GenerateBoss", 2);

        nextLevelRequest = false;
        this.loading.Initialize();
        this.loading.Invisible();	
        this.levelInfo.Invisible();

        // The first wave arrives at 1.5 s, then one every 4 s starting at 4 s. Nothing here
        // cancels the repetition; GenerateSubmarine itself spawns nothing once its caps are
        // reached.
        this.Invoke("GenerateSubmarine", 1.5F);
        this.InvokeRepeating("GenerateSubmarine", this.rate, this.rate);

        // Reachability is sampled once here; without a network, CheckAchievement is never
        // scheduled for this level.
        allowCheckAchievement = Application.internetReachability != NetworkReachability.NotReachable;

        if (allowCheckAchievement)
            this.InvokeRepeating("CheckAchievement", 5, 3);

        NUCLEAR_DESTROYED = 0;
        COUNTER_EFFECTIVE = 0;

        // The in-game canvas stays hidden until the opening fade finishes in Update.
        this.canvasGUI.SetActive(false);
    }

    public virtual void  Start()
    {
        // Both branches start in STATE_OPENING; only boss levels also start music track 0.
        if (isBossLevel)
        {
            MusicManager.Play(0);
            state = STATE_OPENING;
        }
        else
            state = STATE_OPENING;
    }

    public virtual void  OnDrawGizmos()
    {
        // Editor-only markers: yellow spheres at the bound corners, and red spheres at the two
        // creation x positions, 5 units inside vertically.
        Gizmos.color = Color.yellow;
        Gizmos.DrawSphere(new Vector3( BOUND_LEFT,BOUND_TOP,0),1);
        Gizmos.DrawSphere(new Vector3( BOUND_RIGHT,BOUND_BOTTOM,0),1);

        Gizmos.color = Color.red;

        Gizmos.DrawSphere( new Vector3( CREATION_LEFT, BOUND_TOP - 5,0),1);
        Gizmos.DrawSphere( new Vector3( CREATION_RIGHT, BOUND_BOTTOM + 5,0),1);
    }

    public virtual void  Update()
    {
        // Fades in every frame until done, then shows the canvas and moves to playing, or to boss
        // info on boss levels (mini-boss levels included, since they also count as boss levels).
        if (state == STATE_OPENING)
        {
            if (!isBossLevel)
            {
                if (!this.fade.IsFadeOffCompleted())
                    this.fade.FadeOff();
                else
                {
                    state = STATE_PLAYING;
                    this.fade.gameObject.active = false;
                    this.canvasGUI.SetActive(true);
                }
            }
            else if (!this.fade.IsFadeOffCompleted())
                this.fade.FadeOff();
            else
            {
                state = STATE_BOSS_INFO;
                this.fade.gameObject.active = false;
                this.canvasGUI.SetActive(true);
            }
        }
        else if (state == STATE_BOSS_INFO)
        {
            // In boss info this only keeps the fade running.
            if (!this.fade.IsFadeOffCompleted())
                this.fade.FadeOff();
        }
        else if (state == STATE_PLAYING)
        {
            if (bigBomb && bigBombFirst)
                bigBombFirst = false;
            else if (bigBomb)
                bigBomb = false;

            // The end-of-level test runs every frame during play.
            this.CheckFinalLevel();
        }

        // This is a separate if rather than an else-if, so a state change made earlier in this
        // frame is acted on within the same frame.
        if (state == STATE_NEXT_LEVEL)
        {
            // The fade is made active again and faded back on; once it fully covers the screen,
            // NextLevel runs 1 s later and the loading text shows the number of the coming level
            // (level 12 shows 13).
            GraphicsInterface.showPerfect = false;

            this.fade.gameObject.active = true;
            this.fade.FadeOn();
            if (this.fade.IsFadeOnCompleted() && !nextLevelRequest)
            {
                this.Invoke("NextLevel", 1);
                nextLevelRequest = true;
                this.loading.Visible();
                this.levelInfo.SetText(TextLibrary.GetString(TextLibrary.TEXT_LEVEL) + " " + (GameManager.currentLevel + 1));
                this.levelInfo.Visible();
            }
        }
        else if (state == STATE_BACK_TO_MENU)
        {
            // Leaves for the menu only after the fade fully covers the screen.
            this.fade.FadeOn();
            if (this.fade.IsFadeOnCompleted())
                GameManager.BackToMenu();
        }

         
        // Runs in every state; a score is sent only when it exceeds the last one sent, so each
        // increase is submitted once.
        if (submittedScore < GameManager.currentScore)
        {
            CustomPlayGameServices.SubmitScore(GameManager.currentScore);
            submittedScore = GameManager.currentScore;
        }

    }

    public virtual void  GenerateSubmarine()
    {
        {

            // Both caps must hold: fewer than 4 units active, and fewer generated than the level
            // requires.
            if (SUBMARINES_ACTIVES < SUBMARINES_AT_ONCE_LIMIT && SUBMARINES_GENERATED < SUBMARINES_LEVEL_LIMIT)
            {

                SquadronManager squadronMgr = null;
                // The int overload excludes its upper bound, so this gives 0 to 5; mini-boss
                // levels replace the draw with 10.
                int type = UnityEngine.Random.Range(0, 6);
                GameObject currentSubma = null;

                if (isMiniBossLevel)
                    type = 10;

                switch (type)
                {

                    case 0:
                        currentSubma = (GameObject)Instantiate(submarine_0, new Vector3(GetSubmarineX(submarine_0), GetSubmarineY(), 0), Quaternion.identity);
                        squadronMgr = (SquadronManager)currentSubma.GetComponent(typeof(SquadronManager));
                        // Counters grow by the squadron's size; a 3-plane squadron adds 3 to both.
                        SUBMARINES_ACTIVES += squadronMgr.planes.Length;
                        SUBMARINES_GENERATED += squadronMgr.planes.Length;
                        break;

                    case 1:
                        currentSubma = (GameObject)Instantiate(submarine_1, new Vector3(GetSubmarineX(submarine_1), GetSubmarineY(), 0), Quaternion.identity);
                        squadronMgr = (SquadronManager)currentSubma.GetComponent(typeof(SquadronManager));
                        SUBMARINES_ACTIVES += squadronMgr.planes.Length;
                        SUBMARINES_GENERATED += squadronMgr.planes.Length;
                        break;

                    case 2:
                        currentSubma = (GameObject)Instantiate(submarine_2, new Vector3(GetSubmarineX(submarine_2), GetSubmarineY(), 0), Quaternion.identity);
                        squadronMgr = (SquadronManager)currentSubma.GetComponent(typeof(SquadronManager));
                        SUBMARINES_ACTIVES += squadronMgr.planes.Length;
                        SUBMARINES_GENERATED += squadronMgr.planes.Length;
                        break;

                    case 3:
                        currentSubma = (GameObject)Instantiate(submarine_2, new Vector3(GetSubmarineX(submarine_2), GetSubmarineY(), 0), Quaternion.identity);
                        squadronMgr = (SquadronManager)currentSubma.GetComponent(typeof(SquadronManager));
                        SUBMARINES_ACTIVES += squadronMgr.planes.Length;
                        SUBMARINES_GENERATED += squadronMgr.planes.Length;
                        break;

                    case 4:
                        currentSubma = (GameObject)Instantiate(submarine_2, new Vector3(GetSubmarineX(submarine_2), GetSubmarineY(), 0), Quaternion.identity);
                        squadronMgr = (SquadronManager)currentSubma.GetComponent(typeof(SquadronManager));
                        SUBMARINES_ACTIVES += squadronMgr.planes.Length;
                        SUBMARINES_GENERATED += squadronMgr.planes.Length;
                        break;

                    case 5:
                    case 6:
                        // The bonus squadron's x comes from GetSubmarineX like the others, which
                        // chooses a side at random.
                        currentSubma = (GameObject)Instantiate(submarine_bonus, new Vector3(GetSubmarineX(submarine_1), GetSubmarineY(), 0), Quaternion.identity);
                        squadronMgr = (SquadronManager)currentSubma.GetComponent(typeof(SquadronManager));

                        SUBMARINES_ACTIVES += squadronMgr.planes.Length;
                        SUBMARINES_GENERATED += squadronMgr.planes.Length;
                        break;

                    case 10:

                        // Mini-boss spawns add nothing to the counters, so neither cap tightens
                        // and another spawn is attempted on each tick.
                        currentSubma = (GameObject)Instantiate(boss_4, new Vector3(GetSubmarineX(boss_4), GetSubmarineY(), 0), Quaternion.identity);
                        squadronMgr = (SquadronManager)currentSubma.GetComponent(typeof(SquadronManager));
                        break;
                }

                // A unit placed on the right creation edge heads left; one placed on the left
                // heads right.
                squadronMgr = (SquadronManager)currentSubma.GetComponent(typeof(SquadronManager));
                if (squadronMgr)
                    if (squadronMgr.transform.position.x >= CREATION_RIGHT)
                    {
                        squadronMgr.SquadronDirection(GameManager.DIRECTION_LEFT);
                        squadronMgr.SetLeader(GameManager.DIRECTION_LEFT);
                    }
                    else
                    {
                        squadronMgr.SquadronDirection(GameManager.DIRECTION_RIGHT);
                        squadronMgr.SetLeader(GameManager.DIRECTION_RIGHT);
                    }
            }
        }
    }

    public virtual void  GenerateBoss()
    {
        SquadronManager squadronMgr = null;
        GameObject currentSubma = null;

        // Bosses 1 to 5 appear on the upper lane (y = 5) and are counted; bosses 6 to 10 appear at
        // y = -1.5 and leave the counters unchanged.
        switch (bossLevel)
        {
            case 1:

                currentSubma = (GameObject)Instantiate(boss_1, new Vector3(GetSubmarineX(boss_1), way_0_Y, 0), Quaternion.identity);
                squadronMgr = (SquadronManager)currentSubma.GetComponent(typeof(SquadronManager));
                SUBMARINES_ACTIVES += squadronMgr.planes.Length;
                SUBMARINES_GENERATED += squadronMgr.planes.Length;
                // Raising the limit by the same amount as generated makes the boss's planes part
                // of the required defeats while leaving the room for regular waves unchanged.
                SUBMARINES_LEVEL_LIMIT += squadronMgr.planes.Length;
                break;

            case 2:

                currentSubma = (GameObject)Instantiate(boss_2, new Vector3(GetSubmarineX(boss_2), way_0_Y, 0), Quaternion.identity);
                squadronMgr = (SquadronManager)currentSubma.GetComponent(typeof(SquadronManager));
                SUBMARINES_ACTIVES += squadronMgr.planes.Length;
                SUBMARINES_GENERATED += squadronMgr.planes.Length;
                SUBMARINES_LEVEL_LIMIT += squadronMgr.planes.Length;
                break;

            case 3:

                currentSubma = (GameObject)Instantiate(boss_3, new Vector3(GetSubmarineX(boss_3), way_0_Y, 0), Quaternion.identity);
                squadronMgr = (SquadronManager)currentSubma.GetComponent(typeof(SquadronManager));
                SUBMARINES_ACTIVES += squadronMgr.planes.Length;
                SUBMARINES_GENERATED += squadronMgr.planes.Length;
                SUBMARINES_LEVEL_LIMIT += squadronMgr.planes.Length;
                break;

            case 4:

                currentSubma = (GameObject)Instantiate(boss_4, new Vector3(GetSubmarineX(boss_4), way_0_Y, 0), Quaternion.identity);
                squadronMgr = (SquadronManager)currentSubma.GetComponent(typeof(SquadronManager));
                SUBMARINES_ACTIVES += squadronMgr.planes.Length;
                SUBMARINES_GENERATED += squadronMgr.planes.Length;
                SUBMARINES_LEVEL_LIMIT += squadronMgr.planes.Length;
                break;

            case 5:

                currentSubma = (GameObject)Instantiate(boss_5, new Vector3(GetSubmarineX(boss_5), way_0_Y, 0), Quaternion.identity);
                squadronMgr = (SquadronManager)currentSubma.GetComponent(typeof(SquadronManager));
                SUBMARINES_ACTIVES += squadronMgr.planes.Length;
                SUBMARINES_GENERATED += squadronMgr.planes.Length;
                SUBMARINES_LEVEL_LIMIT += squadronMgr.planes.Length;
                break;

            case 6:

                currentSubma = (GameObject)Instantiate(boss_6, new Vector3(GetSubmarineX(boss_6), way_2_Y, 0), Quaternion.identity);
                break;

            case 7:

                currentSubma = (GameObject)Instantiate(boss_7, new Vector3(GetSubmarineX(boss_7), way_2_Y, 0), Quaternion.identity);
                break;

            case 8:

                currentSubma = (GameObject)Instantiate(boss_8, new Vector3(GetSubmarineX(boss_8), way_2_Y, 0), Quaternion.identity);
                break;

            case 9:

                currentSubma = (GameObject)Instantiate(boss_9, new Vector3(GetSubmarineX(boss_9), way_2_Y, 0), Quaternion.identity);
                break;

            case 10:

                currentSubma = (GameObject)Instantiate(boss_10, new Vector3(GetSubmarineX(boss_10), way_2_Y, 0), Quaternion.identity);
                break;

        }
        squadronMgr = (SquadronManager)currentSubma.GetComponent(typeof(SquadronManager));
        if (squadronMgr)
            if (squadronMgr.transform.position.x >= CREATION_RIGHT)
            {
                squadronMgr.SquadronDirection(GameManager.DIRECTION_LEFT);
                squadronMgr.SetLeader(GameManager.DIRECTION_LEFT);
            }
            else
            {
                squadronMgr.SquadronDirection(GameManager.DIRECTION_RIGHT);
                squadronMgr.SetLeader(GameManager.DIRECTION_RIGHT);
            }
    }

    /// <summary>
    /// Draws a side: units enter from the left or from the right.
    /// </summary>
    public virtual float GetSubmarineX(GameObject objectRef)
    {
        // The int overload excludes its upper bound, so the +1 lets SIDE_RIGHT be drawn; each side
        // comes up half the time.
        int side = UnityEngine.Random.Range(SIDE_LEFT, SIDE_RIGHT + 1);

        if (side == SIDE_LEFT)
            return CREATION_LEFT;
        return CREATION_RIGHT;
    }

    public virtual float GetSubmarineY()
    {
        // Full boss levels draw only lanes 0 and 1; other levels also use lane 2.
        int limit = (isBossLevel && !isMiniBossLevel) ? 2 : 3;
        int way = UnityEngine.Random.Range(0, limit);
            

        // Lane 0 gives y between 0 and 5, lane 1 between -1.5 and 0, and lane 2 between -1.5 and
        // 0.5.
        if (way == WAY_0)
            return UnityEngine.Random.Range(this.way_0_Y, this.way_1_Y);
        else if (way == WAY_1)
            return UnityEngine.Random.Range(this.way_1_Y, this.way_2_Y);
        else
            return UnityEngine.Random.Range(this.way_2_Y, this.way_2_Y + 2);
    }

    public virtual void  RequestSaveProgress()
    {
        // The state change happens 2 seconds later, in SaveProgress.
        Invoke("SaveProgress", 2);
    }

    public virtual void  RequestFinishLevel()
    {
        // The flag is set immediately, while the state change waits 8 seconds, giving time for the
        // completion sound.
        requestFinishLevel = true;
        Invoke("FinishLevel", 8);
    }

    public virtual void  FinishLevel()
    {
        GraphicsInterface.showPerfect = false;
        requestFinishLevel = true;
        // Update turns this state into the fade-out and the NextLevel call.
        state = STATE_NEXT_LEVEL;
    }

    public virtual void  SaveProgress()
    {
        GraphicsInterface.showPerfect = false;
        state = STATE_SAVE_PROGRESS;
    }

    /// <summary>
    /// Completion needs defeats to equal the limit and the score to have reached desireScore.
    /// Non-boss multiples of 5 (such as 15) and boss levels save progress, while other levels (such
    /// as 12) finish 8 s later.
    /// </summary>
    public virtual void  CheckFinalLevel()
    {
        if (SUBMARINES_LEVEL_LIMIT == SUBMARINES_DEFEATED)
        {
            // The showedPerfect guard makes this block run at most once per level.
            if (state == STATE_PLAYING && !showedPerfect)
            {
                GraphicsInterface.showPerfect = false;
                showedPerfect = true;
            }
            if (desireScore == GameManager.currentScore)
            {
                // The guard keeps the completion sound from replaying every frame.
                if (!playedLevelCompleted)
                {
                    MusicManager.PlayOnce(SoundsLibrary.LEVEL_COMPLETED);
                    playedLevelCompleted = true;
                }
                if (!isBossLevel)
                    if (GameManager.currentLevel % 5 == 0)
                    {
                        if (!requestFinishLevel)
                            this.RequestSaveProgress();
                    }
                    else
                        this.RequestFinishLevel();
                else if (!requestFinishLevel)
                    this.RequestSaveProgress();
            }
        }
    }

    public virtual void  ShipDeath()
    {
        // Marks the ship as dead and shows the game-over display; both branches below schedule
        // Retry after 4 seconds.
        SHIP_ALIVE = false;
        GraphicsInterface.showGameOver = true;

        if (GameManager.currentScore > GameManager.rankedScore)
            this.Invoke("Retry", 4);
        else
            this.Invoke("Retry", 4);
    }

    public virtual void  Post()
    {
        GraphicsInterface.showGameOver = false;
        // Hides game over and switches to the post state.
        state = STATE_POST;
    }

    public virtual void  Retry()
    {
        GraphicsInterface.showGameOver = false;
        // Hides game over and switches to the retry state.
        state = STATE_RETRY;
    }

    public virtual void  NextLevel()
    {
        // Level loading is delegated entirely to GameManager.
        GameManager.NextLevel();
    }

    public virtual void  CheckAchievement()
    {
        bool newUnlocked = false;

        // The else-if chains unlock at most one achievement per call. Rank achievements apply only
        // during the next-level transition at exactly levels 50, 100, 150, 200 and 250; for
        // example, a bonus of 25 unlocks the first accuracy award now and the second on a later
        // call.
        if (state == STATE_NEXT_LEVEL)
        {
            if (!Achievement.UNL_LIEUTENANT && GameManager.currentLevel == 50)
            {
                PlayerPrefs.SetInt("UNL_LIEUTENANT", 1);
                newUnlocked = true;
                Achievement.UNL_LIEUTENANT = true;
            }
            else if (!Achievement.UNL_COMMANDER && GameManager.currentLevel == 100)
            {
                PlayerPrefs.SetInt("UNL_COMMANDER", 1);
                newUnlocked = true;
                Achievement.UNL_COMMANDER = true;
            }
            else if (!Achievement.UNL_CAPTAIN && GameManager.currentLevel == 150)
            {
                PlayerPrefs.SetInt("UNL_CAPTAIN", 1);
                newUnlocked = true;
                Achievement.UNL_CAPTAIN = true;
            }
            else if (!Achievement.UNL_V_ALMIRANT && GameManager.currentLevel == 200)
            {
                PlayerPrefs.SetInt("UNL_V_ALMIRANT", 1);
                newUnlocked = true;
                Achievement.UNL_V_ALMIRANT = true;
            }
            else if (!Achievement.UNL_ALMIRANT && GameManager.currentLevel == 250)
            {
                PlayerPrefs.SetInt("UNL_ALMIRANT", 1);
                newUnlocked = true;
                Achievement.UNL_ALMIRANT = true;
            }
        }
        else if (state == STATE_PLAYING && !Config.LITE_VERSION)
        {
            // Unlocks after gaining two or more lives this level; for example, starting with 3
            // lives and reaching 5.
            if (!Achievement.UNL_GLORIOUS && GameManager.currentLifes - this.initialLifesThisLevel >= 2)
            {
                PlayerPrefs.SetInt("UNL_GLORIOUS", 1);
                newUnlocked = true;
                Achievement.UNL_GLORIOUS = true;
            }
            else if (!Achievement.UNL_MR_ACCURACY_1 && SCORE_BONUS >= 10)
            {
                PlayerPrefs.SetInt("UNL_MR_ACCURACY_1", 1);
                newUnlocked = true;
                Achievement.UNL_MR_ACCURACY_1 = true;
            }
            else if (!Achievement.UNL_MR_ACCURACY_2 && SCORE_BONUS >= 20)
            {
                PlayerPrefs.SetInt("MR_ACCURACY_2", 1);
                newUnlocked = true;
                Achievement.UNL_MR_ACCURACY_2 = true;
            }
            else if (!Achievement.UNL_SHIELD && NUCLEAR_DESTROYED >= 3)
            {
                PlayerPrefs.SetInt("UNL_SHIELD", 1);
                newUnlocked = true;
                Achievement.UNL_SHIELD = true;
            }
            else if (!Achievement.UNL_COUNTER && COUNTER_EFFECTIVE >= 10)
            {
                PlayerPrefs.SetInt("UNL_COUNTER", 1);
                newUnlocked = true;
                Achievement.UNL_COUNTER = true;
            }

        }

        // The sound plays at most once per call, because at most one achievement unlocks.
        if (newUnlocked)
            EffectManager.PlaySound(SoundsLibrary.ACHIEVEMENT);
    }

    /// <summary>
    /// Static, so it can be called without an instance; it only writes a log message.
    /// </summary>
    public static void LaunchBonus()
    {
        print("laaaaaaanzo bonus");
    }
}
