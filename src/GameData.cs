/*
 * Keeps the game's configuration tables and the player's saved progress as static state. Init
 * loads the config ScriptableObjects from Resources first, because Dynamic sizes its car and
 * achievement lists from those tables. Dynamic then restores each saved value through SaveGame,
 * falling back to a default. Properties such as Level, Gold and HB save on every set. Plain fields
 * and lists change only in memory until their matching Save method runs. The cells list is a
 * 12-slot board (-1 locked, 0 empty, a positive value is a car level) that buying, unlocking and
 * gold-reward math all read.
 */
using System;
using System.Collections.Generic;
using System.Numerics;
using UniRx;
using UnityEngine;
using BayatGames.SaveGamePro;
using UnityEngine.SceneManagement;
using WeChatWASM;
using System.Threading.Tasks;
public static class GameData
{
    /// <summary>
    /// Static must run before Dynamic, since Dynamic.Init builds default lists from tabSynthetize
    /// and tabAchievement row counts and later reads those rows.
    /// </summary>
    public static void Init()
    {
        Static.Init();
        Dynamic.Init();
    }

    /// <summary>
    /// Resources.Load returns null when no asset of the requested type sits at a path, and the
    /// matching table field then stays null.
    /// </summary>
    public static class Static
    {
        public static string PATH_ASSET_SYNTHETIZE = "Config/Synthetize";
        public static string PATH_ASSET_PLAYERLV = "Config/PlayerLV";
        public static string PATH_ASSET_LEVELSCENE = "Config/LevelScene";
        public static string PATH_ASSET_TRACKBLOCK = "Config/TrackBlock";
        public static string PATH_ASSET_PLAYERLEVEL = "Config/PlayerLevel";
        public static string PATH_ASSET_ACHIEVEMENT = "Config/Achievement";
        public static string PATH_ASSET_SHAREBONUS = "Config/ShareBonus";

        public static TabSynthetize tabSynthetize;
        public static TabLevelScene tabLevelScene;
        public static TabTrackBlock tabTrackBlock;
        public static TabPlayerLevel tabPlayerLevel;
        public static TabAchievement tabAchievement;
        public static TabShareBonusSystem tabShareBonusSystem;
        public static void Init()
        {
            InitTabSynthetize();
            InitTabLevelScene();
            InitTabTrackBlock();
            InitTabPlayerLevel();
            InitTabAchievement();
            InitTabShareBonusSystem();
        }

        private static void InitTabSynthetize()
        {
            tabSynthetize = Resources.Load<TabSynthetize>(PATH_ASSET_SYNTHETIZE);
        }
        private static void InitTabLevelScene()
        {
            tabLevelScene = Resources.Load<TabLevelScene>(PATH_ASSET_LEVELSCENE);
        }
        private static void InitTabTrackBlock()
        {
            tabTrackBlock = Resources.Load<TabTrackBlock>(PATH_ASSET_TRACKBLOCK);
        }
        private static void InitTabPlayerLevel()
        {
            tabPlayerLevel = Resources.Load<TabPlayerLevel>(PATH_ASSET_PLAYERLEVEL);
        }
        private static void InitTabAchievement()
        {
            tabAchievement = Resources.Load<TabAchievement>(PATH_ASSET_ACHIEVEMENT);
        }
        private static void InitTabShareBonusSystem()
        {
            tabShareBonusSystem = Resources.Load<TabShareBonusSystem>(PATH_ASSET_SHAREBONUS);
        }
    }

    public static class Dynamic
    {
        /// <summary>
        /// The fields here are plain, so a changed counter or flag survives a restart only after
        /// its matching Save call writes it under its own key.
        /// </summary>
        public static class UM
        {
            public static string STR_UM_FRIST_ENTER_GAME_LOADING = "UM_FristEnterGameLoading";
            public static string STR_UM_TASK_UI = "UM_TaskUI";
            public static string STR_UM_SIGN_INU = "UM_sign_inu";

            public static string STR_UM_LEVEL_START = "UM_level_start";
            public static string STR_UM_LEVEL_WIN = "UM_level_win";
            public static string STR_UM_LEVEL_FAIL = "UM_level_fail";
            public static string STR_UM_REVIVE = "UM_revive";
            public static string STR_UM_SIGN_IN = "UM_sign_in";

            public static bool keyFristEnterGameLoading;
            public static bool keyTaskUI;
            public static bool keySignUI;
            public static int levelStart;
            public static int levelWin;
            public static int levelFail;
            public static int levelRevive;
            public static int indexSignUM;

            public static void InitUM()
            {
                keyFristEnterGameLoading = SaveGame.Load(STR_UM_FRIST_ENTER_GAME_LOADING, true);
                keyTaskUI = SaveGame.Load(STR_UM_TASK_UI, true);
                keySignUI = SaveGame.Load(STR_UM_SIGN_INU, true);

                levelStart = SaveGame.Load(STR_UM_LEVEL_START, 0);
                levelWin = SaveGame.Load(STR_UM_LEVEL_WIN, 0);
                levelFail = SaveGame.Load(STR_UM_LEVEL_FAIL, 0);
                levelRevive = SaveGame.Load(STR_UM_REVIVE, 0);
                // indexSignUM starts at -1 when nothing is saved, unlike indexSign in Dynamic,
                // which starts at 0.
                indexSignUM = SaveGame.Load(STR_UM_SIGN_IN, -1);
            }

            public static void SaveKeyFristEnterGameLoading() => SaveGame.Save<bool>(STR_UM_FRIST_ENTER_GAME_LOADING, keyFristEnterGameLoading);
            public static void SaveKeyTaskUI() => SaveGame.Save<bool>(STR_UM_TASK_UI, keyTaskUI);
            public static void SaveKeySignUI() => SaveGame.Save<bool>(STR_UM_SIGN_INU, keySignUI);
            public static void SaveLevelStart() => SaveGame.Save<int>(STR_UM_LEVEL_START, levelStart);
            public static void SaveLevelWin() => SaveGame.Save<int>(STR_UM_LEVEL_WIN, levelWin);
            public static void SaveLevelFail() => SaveGame.Save<int>(STR_UM_LEVEL_FAIL, levelFail);
            public static void SaveLevelRevive() => SaveGame.Save<int>(STR_UM_REVIVE, levelRevive);
            public static void SaveIndexSignUM() => SaveGame.Save<int>(STR_UM_SIGN_IN, indexSignUM);

        }
        /// <summary>
        /// Each STR_ string is the SaveGame key for one field. Changing a string makes the next
        /// load miss the old entry and return the default.
        /// </summary>
        public static string STR_NEW_PLAYER = "NewPlayer";
        public static string STR_LV_NEXT_CAR = "NextCar";
        public static string STR_INDEX_SIGN = "Index_Sign";
        public static string STR_SEC_DOUBLE_REWARD = "Sec_Double_Reward";
        public static string STR_TIMES_DOUBLE_REWARD = "Times_Double_Reward";
        public static string STR_LEVEL = "Level";
        public static string STR_INDEX_CAR = "Index_Car";
        // 车的强化等级
        public static string STR_LV_CAR = "LV_Car";
        public static string STR_LV_PLAYER = "LV_Player";
        public static string STR_EXP = "Exp";
        public static string STR_GOLD = "Gold";
        public static string STR_CELL = "Cell";
        public static string STR_NUMS_CAR = "NumsCar";
        // 拥有的车的总数量
        public static string STR_NUMS_CAR_BOUGHT = "NumsCarBought";
        public static string STR_TIME = "Time";
        public static string STR_TIME_LAST_SIGN = "TimeLastSign";
        public static string STR_KEY = "Key";
        public static string STR_TURN = "Turn";
        public static string STR_HB = "Hb";
        public static string STR_RED_MPNEY = "NewRedBag";
        public static string STR_ACHIEVEMENT = "Achievement";
        public static string STR_TASK = "Task";
        public static string STR_NUM_BLEND_CAR = "NumBlendCar";
        public static string STR_FIRST_TURNTABLE = "FirstTurnTable";
        public static string STR_FIRST_PLAY = "FirstPlay";

        public static string STR_KEY_MUSIC = "KeyMusic";
        public static string STR_KEY_SOUND = "KeySound";

        public static string STR_NUM_CELL_HB = "NumCellHB";


        public static bool keyMusic;
        public static bool keySound;
        public static bool keyFirstPlay;
        public static bool newRedBag;
        public static bool firstTurnTable;
        public static int keyNewPlayer;
        public static int lvNextCar;
        public static int indexSign;
        public static int timesDoubleReward;
        public static int secDoubleReward;
        public static int numBlendCar;
        public static int numCellHB;
        /// <summary>
        /// Whole seconds between the last saved time and this launch, set by InitTime. On a first
        /// launch the default time is now, so the cast gives 0.
        /// </summary>
        public static long secOffLine;
        public static DateTime time;
        public static DateTime timeLastSign;
        public static List<bool> keysTask;
        public static List<bool> keysAchievement;
        public static List<int> numsCar;
        public static List<int> numsCarBuy;
        /// <summary>
        /// Slot states: -1 locked, 0 empty, and a positive value is the car level that BuyCar
        /// placed there.
        /// </summary>
        public static List<int> cells;

        /// <summary>
        /// Observable copy of HB that the HB setter refreshes for subscribers.
        /// </summary>
        public static ReactiveProperty<float> GameHB = new ReactiveProperty<float>();
        
        private static int level;
        /// <summary>
        /// The setter saves the value, publishes it to GameShare_Data.PlayingLevel and calls
        /// WeChatContral.PushCoins with it, ignoring the callback result.
        /// </summary>
        public static int Level
        {
            get => level;
            set
            {
                level = value;
                SaveGame.Save<int>(STR_LEVEL, level);

                GameShare_Data.Instance.PlayingLevel.Value = level;
                WeChatContral.Instance.PushCoins(0, level, isSuccess => { });
            }
        }

        private static int turn;
        public static int Turn
        {
            get => turn;
            set
            {
                turn = value;
                SaveGame.Save<int>(STR_TURN, turn);
            }
        }

        private static float hb;
        public static float HB
        {
            get => hb;
            set
            {
                hb = value;
                SaveGame.Save<float>(STR_HB, hb);

                // GameHB gets the result of TryParseExtension.GetFloat(hb, 2), while the save
                // above keeps the raw hb.
                GameHB.Value = TryParseExtension.GetFloat(hb, 2);
            }
        }
        /// <summary>
        /// Scales hb by 10000 and truncates it, e.g. hb 1.5 gives 15000. It reads the field only
        /// and saves nothing.
        /// </summary>
        public static int HB_GOLD
        {
            get => (int)(hb * 10000);
        }

        private static int key;
        public static int Key
        {
            get => key;
            set
            {
                key = value;
                SaveGame.Save<int>(STR_KEY, key);
            }
        }

        private static int indexCar;
        public static int IndexCar
        {
            get => indexCar;
            set
            {
                indexCar = value;
                SaveGame.Save<int>(STR_INDEX_CAR, indexCar);
            }
        }
        private static int lvCar;
        public static int LVCar
        {
            get => lvCar;
            set
            {
                lvCar = value;
                SaveGame.Save<int>(STR_LV_CAR, lvCar);
            }
        }

        private static BigInteger gold;
        public static BigInteger Gold
        {
            get => gold;
            set
            {
                // Clamps at zero: with 100 owned, subtracting 150 stores 0.
                gold = BigInteger.Max(0, value);
                // Saved as a decimal string, which Init reads back with BigInteger.Parse. A saved
                // string that is not a number would make that Parse throw.
                SaveGame.Save<string>(STR_GOLD, gold.ToString());
            }
        }




        public static void Init()
        {
            keyFirstPlay = SaveGame.Load(STR_FIRST_PLAY, true);
            newRedBag = SaveGame.Load(STR_RED_MPNEY, true);
            // newRedBag defaults to true when no save exists, and ResetNewPlayer then wipes all
            // stored data before the loads below fill in their defaults.
            if (newRedBag)
                ResetNewPlayer();
            
            keyNewPlayer = SaveGame.Load(STR_NEW_PLAYER, 1);
            firstTurnTable = SaveGame.Load(STR_FIRST_TURNTABLE, true);
            lvNextCar = SaveGame.Load(STR_LV_NEXT_CAR, 1);
            // Assigning through properties runs their setters, so each loaded value is written
            // straight back, and Level also publishes to GameShare_Data and WeChatContral.
            Level = SaveGame.Load(STR_LEVEL, 1);
            indexSign = SaveGame.Load(STR_INDEX_SIGN, 0);
            secDoubleReward = SaveGame.Load(STR_SEC_DOUBLE_REWARD, 0);
            timesDoubleReward = SaveGame.Load(STR_TIMES_DOUBLE_REWARD, 0);
            LVCar = SaveGame.Load(STR_LV_CAR, 1);
            IndexCar = SaveGame.Load(STR_INDEX_CAR, 0);
            Gold = BigInteger.Parse(SaveGame.Load(STR_GOLD, "0"));
            HB = SaveGame.Load(STR_HB, 0f);
            numBlendCar = SaveGame.Load(STR_NUM_BLEND_CAR, 0);
            Turn = SaveGame.Load(STR_TURN, 0);

            keyMusic = SaveGame.Load(STR_KEY_MUSIC, true);
            keySound = SaveGame.Load(STR_KEY_SOUND, true);
            numCellHB = SaveGame.Load(STR_NUM_CELL_HB, 0);


            // Order matters here. InitTime clears and saves keysTask, so InitKeysTask must come
            // first. InitNewPlayer writes cells[0], so InitCells must precede it.
            InitKeysTask();
            InitTime();
            InitTimeLastSign();
            InitNumsCar();
            InitNumsCarBought();
            InitCells();
            InitKeysAchievement();
            InitNewPlayer();

            // These singletons start only after every saved value above has loaded.
            UM.InitUM();
            GameShareRedInfoSender.Instance.Init();
            WeChatContral.Instance.Init();
            InitKeyMgr.Instance.Init();
        }
        
        // 新玩家
        public static void InitNewPlayer()
        {
            // Grants 8888 gold only when keyNewPlayer is non-negative and Gold is exactly 0. A
            // player who already has gold also skips the first-slot check below.
            if (keyNewPlayer < 0) return;
            if (Gold != 0) return;
            // Goes through the Gold setter, so the grant is saved at once.
            Gold += 8888;
            // Places a level-1 car in slot 0 only if that slot is empty.
            if (cells[0] != 0) return;
            cells[0] = 1;
            SaveCells();
        }

        public static void InitTime()
        {
            // With no saved time the default is now, which gives zero offline seconds and no new
            // day.
            time = SaveGame.Load(STR_TIME, DateTime.Now);
            secOffLine = (long)(DateTime.Now - time).TotalSeconds;

            // Compares only the day-of-year numbers. For example, saved day 40 against current day
            // 41 resets the blend count, every task flag and the double-reward count, each saved
            // right away.
            if (DateTime.Now.DayOfYear != time.DayOfYear)
            {
                Debug.Log("新的一天");
                numBlendCar = 0;
                SaveNumBlendCar();

                for (int i = 0; i < keysTask.Count; i++)
                    keysTask[i] = false;
                SaveKeysTask();

                timesDoubleReward = 0;
                SaveTimesDoubleReward();
            }
            // Runs after the comparison, which has already read the previous session's time.
            GameAwake.Instance.StartSaveTime();
        }

        public static void InitTimeLastSign()
        {
            // 新玩家默认新的一天
            timeLastSign = SaveGame.Load(STR_TIME_LAST_SIGN, DateTime.Now.AddDays(-1));
        }

        /// <summary>
        /// One zero per tabSynthetize row, with car level lv counted at index lv - 1. A saved list
        /// keeps its saved length, unlike achievements, which are padded.
        /// </summary>
        public static void InitNumsCar()
        {
            List<int> defaultCars = new List<int>();
            for (int i = 0; i < Static.tabSynthetize.data.Count; i++)
                defaultCars.Add(0);
            numsCar = SaveGame.Load(STR_NUMS_CAR, defaultCars);
        }

        /// <summary>
        /// Same shape as numsCar. BuyCar increments both lists at lv - 1.
        /// </summary>
        public static void InitNumsCarBought()
        {
            List<int> defaultCars = new List<int>();
            for (int i = 0; i < Static.tabSynthetize.data.Count; i++)
                defaultCars.Add(0);
            numsCarBuy = SaveGame.Load(STR_NUMS_CAR_BOUGHT, defaultCars);
        }

        /// <summary>
        /// Two flags by default. The daily reset and HaveTaskCanFinish walk whatever length was
        /// saved.
        /// </summary>
        public static void InitKeysTask()
        {
            List<bool> defautKeys = new List<bool>();
            for (int i = 0; i < 2; i++)
                defautKeys.Add(false);
            keysTask = SaveGame.Load(STR_TASK, defautKeys);
        }

        public static void InitKeysAchievement()
        {
            List<bool> defautKeys = new List<bool>();
            for (int i = 0; i < Static.tabAchievement.data.Count; i++)
                defautKeys.Add(false);
            keysAchievement = SaveGame.Load(STR_ACHIEVEMENT, defautKeys);
            // A list saved before the table gained rows gets the new ones unclaimed.
            while (keysAchievement.Count < defautKeys.Count) keysAchievement.Add(false);
        }

        public static void InitCells()
        {
            List<int> states = new List<int>();
            // Twelve slots, where indexes 0 and 1 start unlocked and empty.
            for (int i = 0; i < 12; i++)
            {
                if (i < 2)
                    states.Add(0);
                else
                    states.Add(-1);// -1表示未解锁
            }
            cells = SaveGame.Load(STR_CELL, states);
        }

        /// <summary>
        /// Opens only the lowest-index locked slot, and with no locked slot nothing changes. Only
        /// memory is updated; SaveCells writes it out.
        /// </summary>
        public static void UnlockCell()
        {
            for (int i = 0; i < cells.Count; i++)
            {
                if (cells[i] < 0)
                {
                    cells[i] = 0;
                    break;
                }
            }
        }

        /// <summary>
        /// Opens every locked slot in one pass, again without saving.
        /// </summary>
        public static void UnlockAllCell()
        {
            for (int i = 0; i < cells.Count; i++)
            {
                if (cells[i] < 0)
                {
                    cells[i] = 0;
                }
            }
        }

        /// <summary>
        /// True when any slot is 0. Locked (-1) and occupied slots don't count.
        /// </summary>
        public static bool HaveVacancyCell()
        {
            foreach (var v in cells)
                if (v == 0) return true;
            return false;
        }

        /// <summary>
        /// Returns the lowest empty index, e.g. cells [3,0,0,-1] gives 1, or -1 when no slot is
        /// empty.
        /// </summary>
        public static int GetVacancyCell()
        {
            for (int i = 0; i < cells.Count; i++)
            {
                if (cells[i] == 0)
                    return i;
            }
            return -1;
        }

        /// <summary>
        /// Gathers every empty index and picks one at random. Random.Range with int bounds excludes
        /// the upper bound, so the pick stays inside the list.
        /// </summary>
        public static int GetVacancyCellRandom()
        {
            List<int> list = new List<int>();

            for (int i = 0; i < cells.Count; i++)
            {
                if (cells[i] == 0)
                    list.Add(i);
            }

            if (list.Count > 0)
                return list[UnityEngine.Random.Range(0, list.Count)];
            else
                return -1;
        }

        /// <summary>
        /// True when any flag is still false and numBlendCar is at least 5. Every task shares that
        /// threshold, e.g. flags [true,false] with 5 blends gives true.
        /// </summary>
        public static bool HaveTaskCanFinish()
        {
            foreach (var key in keysTask)
            {
                if (!key)
                {
                    if (numBlendCar >= 5)
                        return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Row i pairs with keysAchievement[i]. Its lv is a 1-based car level looked up in numsCar,
        /// so lv 3 with num 2 is ready once numsCar[2] is at least 2 and the flag is still false.
        /// </summary>
        public static bool HaveAchievementCanFinish()
        {
            for (int i = 0; i < Static.tabAchievement.data.Count; i++)
            {
                bool targetKey = keysAchievement[i];
                int targetNum = Static.tabAchievement.data[i].num;
                int targetLV = Static.tabAchievement.data[i].lv;
                int TrueLV = numsCar[targetLV - 1];
                if (!targetKey && TrueLV >= targetNum)
                    return true;
            }
            return false;
        }

        // 单场金币奖励
        public static BigInteger GetGoldReward1Sce()
        {
            // Adds each occupied slot's rate: its level selects table row level - 1, and
            // output_gold after MathTool.ToFEfloat is divided by gold_interval in seconds. A
            // converted 50 with interval 2000 adds 25.
            BigInteger reward = 0;

            for (int i = 0; i < cells.Count; i++)
            {
                // Only levels 1 to 99 that also exist in the table count, so locked, empty and
                // out-of-range values add nothing.
                if (cells[i] > 0 && cells[i] < 100 && Static.tabSynthetize.data.Count >= cells[i])
                {
                    var goldPerSec = MathTool.ToFEfloat(Static.tabSynthetize.data[cells[i] - 1].output_gold);
                    var reward1S = Static.tabSynthetize.data[cells[i] - 1].gold_interval / (float)1000;
                    // The cast truncates each slot's share before it is added to the sum.
                    reward += (BigInteger)(goldPerSec / reward1S);
                }
            }
            return reward;
        }

        /// <summary>
        /// Takes the price through the clamped, saving Gold setter and puts level lv into slot idx.
        /// It then raises the owned and bought counts at lv - 1, saving each, and refreshes the buy
        /// button on the START_PAGE panel.
        /// </summary>
        public static void BuyCar(int idx, int lv, BigInteger gold)
        {
            Gold -= gold;
            //设置车位数据
            cells[idx] = lv;
            SaveCells();
            //车库数呈增
            numsCar[lv - 1]++;
            SaveNumCar();
            numsCarBuy[lv - 1]++;
            SaveNumCarBuy();

            //刷新下方按键
            SingleMonoBehaviour<UIManager>.Instance
                .FindPanle<UIFP>(UIPanelType.START_PAGE)
                .bottom
                .RefreshBtnBuyCar();
        }

        public static double RandomHB()
        {
            // Bands are checked in order and the first match wins, so a lower HB gives a larger
            // amount. For example, HB 80 returns 0.48 to 0.72 rounded to two places. Below 66.66,
            // or at 99.5 and above, it returns 0.
            if (HB >= 66.66 && HB < 77)
                return Math.Round(UnityEngine.Random.Range(0.83f, 1.24f), 2);
            if (HB >= 77 && HB <= 83)
                return Math.Round(UnityEngine.Random.Range(0.48f, 0.72f), 2);
            if (HB >= 83 && HB < 88)
                return Math.Round(UnityEngine.Random.Range(0.2f, 0.3f), 2);
            if (HB >= 88 && HB < 92)
                return Math.Round(UnityEngine.Random.Range(0.08f, 0.12f), 2);
            if (HB >= 92 && HB < 95)
                return Math.Round(UnityEngine.Random.Range(0.04f, 0.06f), 2);
            if (HB >= 95 && HB < 97)
                return Math.Round(UnityEngine.Random.Range(0.02f, 0.02f), 2);
            if (HB >= 97 && HB < 99.5)
                return 0.01f;
            return 0;
        }

        public static void ResetNewPlayer()
        {
            // Wipes the whole SaveGame store and all PlayerPrefs. In-memory fields keep their
            // values until they are loaded again.
            SaveGame.Clear();
            PlayerPrefs.DeleteAll();
        }

        /// <summary>
        /// Stamps the current clock rather than the time field, and InitTime reads that stamp as
        /// the last session's time.
        /// </summary>
        public static void SaveTime() => SaveGame.Save<DateTime>(STR_TIME, DateTime.Now);
        public static void SaveTimeLastSign() => SaveGame.Save<DateTime>(STR_TIME_LAST_SIGN, timeLastSign);
        /// <summary>
        /// Sets lvNextCar and saves it in one step, unlike the other Save methods, which write the
        /// current field.
        /// </summary>
        public static void SaveNextCar(int lv)
        {
            lvNextCar = lv;
            SaveGame.Save<int>(STR_LV_NEXT_CAR, lvNextCar);
        }
        public static void SaveCells() => SaveGame.Save<List<int>>(STR_CELL, cells);
        public static void SaveIndexCar() => SaveGame.Save<int>(STR_INDEX_CAR, indexCar);
        public static void SaveIndexSign() => SaveGame.Save<int>(STR_INDEX_SIGN, indexSign);
        public static void SaveNewPlayer() => SaveGame.Save<int>(STR_NEW_PLAYER, keyNewPlayer);
        public static void SaveTimesDoubleReward() => SaveGame.Save<int>(STR_TIMES_DOUBLE_REWARD, timesDoubleReward);
        public static void SaveSecDoubleReward() => SaveGame.Save<int>(STR_SEC_DOUBLE_REWARD, secDoubleReward);
        /// <summary>
        /// Always writes false, whatever newRedBag holds, so the next Init skips the wipe.
        /// </summary>
        public static void SaveNewRedBag() => SaveGame.Save<bool>(STR_RED_MPNEY, false);
        /// <summary>
        /// Likewise always writes false, whatever firstTurnTable holds.
        /// </summary>
        public static void SaveFirstTurnTable() => SaveGame.Save<bool>(STR_FIRST_TURNTABLE, false);
        public static void SaveKeysTask() => SaveGame.Save<List<bool>>(STR_TASK, keysTask);
        public static void SaveKeysAchievement() => SaveGame.Save<List<bool>>(STR_ACHIEVEMENT, keysAchievement);
        public static void SaveNumCar() => SaveGame.Save<List<int>>(STR_NUMS_CAR, numsCar);
        public static void SaveNumCarBuy() => SaveGame.Save<List<int>>(STR_NUMS_CAR_BOUGHT, numsCarBuy);
        public static void SaveNumBlendCar() => SaveGame.Save<int>(STR_NUM_BLEND_CAR, numBlendCar);
        public static void SaveFirstPlay() => SaveGame.Save<bool>(STR_FIRST_PLAY, keyFirstPlay);
        public static void SaveKeyMusic() => SaveGame.Save<bool>(STR_KEY_MUSIC, keyMusic);
        public static void SaveKeySound() => SaveGame.Save<bool>(STR_KEY_SOUND, keySound);
        public static void SaveNumCellHB() => SaveGame.Save<int>(STR_NUM_CELL_HB, numCellHB);
    }
}
