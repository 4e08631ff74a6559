/*
 * Builds a level out of road-piece prefabs, places the player's car on it and moves the
 * car-following effects. LoadScene reads the level's row from static tables and lays the pieces
 * end to end under child 1. It sums their scaled lengths into diatance, adds an end marker, and
 * spawns the car under child 0 through NewCar, which points the camera (child 2) at it.
 * ShowFog/HideFog and ShowWheelPrint/HideWheelPrint create or retire effect objects under child 0,
 * and LateUpdate keeps those effects on the car each frame. GetLevelNum turns the car's position
 * and diatance into a progress value, and ClearScene empties children 0 and 1 and hides the
 * camera.
 */
using System.Collections.Generic;
using UnityEngine;
using UniRx;
using System;

public class GameManager : MonoBehaviour
{
    [Tooltip("D：4级后-5-2\nE：永久-6")]
    public TypeCalculation TYPE_CALCULATION = TypeCalculation.D;

    /// <summary>
    /// Set in Awake, so the last instance to wake is the one reached through this field.
    /// </summary>
    public static GameManager Instance;
    /// <summary>
    /// True once ReviveCar has spawned a car in this level; LoadScene resets it, so a revive works
    /// at most once per level.
    /// </summary>
    public bool keyHasRevive;
    /// <summary>
    /// Sum of every road piece's length after scaling by the level's track ratio, rebuilt by
    /// LoadScene and used by GetLevelNum as the basis of its divisor.
    /// </summary>
    public float diatance;
    /// <summary>
    /// Seconds the drift smoke keeps following the car; ShowFog refills it from secFogMax and
    /// FogUpdate counts it down.
    /// </summary>
    public float secFog;
    public float secFogMax;
    public Car car;
    public GameObject cameraScene;
    public GameObject goDriftFog;
    public Transform tfCar;
    /// <summary>
    /// Point the car respawns at in ReviveCar; LoadScene clears it, so a revive does nothing until
    /// it is assigned again.
    /// </summary>
    public Transform tfRevive;
    /// <summary>
    /// Material templates indexed directly by a level row's style; every road mesh material copies
    /// the chosen template's properties.
    /// </summary>
    public List<Material> mats;
    /// <summary>
    /// Only its count is used here, to wrap a level's sceneColor into range: with 4 colours, a
    /// sceneColor of 6 passes 2 to the camera.
    /// </summary>
    public List<Color> colors;
    /// <summary>
    /// One drift mark per car wheel, filled by ShowWheelPrint; while it is non-empty,
    /// ShowWheelPrint will not spawn a second set.
    /// </summary>
    public List<GameObject> gosWheelPrints;
    /// <summary>
    /// First "CenterPoint" found among the level's pieces; the car spawns at its x and z with y
    /// forced to 0.
    /// </summary>
    Transform StarPoint;
    
    private void Awake()
    {
        Instance = this;
        // The hierarchy is fixed by index: child 0 holds the car and effects, child 1 the road
        // pieces, and child 2 the scene camera.
        cameraScene = transform.GetChild(2).gameObject;
    }

    /// <summary>
    /// 加载随机场景
    /// </summary>
    public void LoadScene()
    {
        // Revive state and the old level are cleared first. Destroy only takes effect at the end
        // of the frame, so indexing children against a live childCount still visits every old
        // child.
        keyHasRevive = false;
        tfRevive = null;
        for (int i = 0; i < transform.GetChild(0).childCount; i++)
        {
            Destroy(transform.GetChild(0).GetChild(i).gameObject);
        }
        for (int i = 0; i < transform.GetChild(1).childCount; i++)
        {
            Destroy(transform.GetChild(1).GetChild(i).gameObject);
        }
        int _roadNum = GameData.Dynamic.Level;
        // "levelstartu" is recorded on every load. "levelstart" is recorded only when the level is
        // higher than the saved levelStart, and that level is then saved, so it fires once per new
        // highest level.
        AdControl.Instance.RecordEvent("levelstartu", _roadNum.ToString());
        if (_roadNum > GameData.Dynamic.UM.levelStart)
        {
            AdControl.Instance.RecordEvent("levelstart", _roadNum.ToString());
            GameData.Dynamic.UM.levelStart = _roadNum;
            GameData.Dynamic.UM.SaveLevelStart();
        }
        // Once the level runs past the table, a random row of the table is reused (layout, colour
        // and style).
        if (_roadNum >= GameData.Static.tabLevelScene.data.Count)
        {
            _roadNum = UnityEngine.Random.Range(0, GameData.Static.tabLevelScene.data.Count);
        }
        CameraManager.Instance.SetCameraColor(GameData.Static.tabLevelScene.data[_roadNum].sceneColor % colors.Count);
        List<int> _roadIds = GameData.Static.tabLevelScene.data[_roadNum].blocks; //场景块索引组
        Vector3 _roadPosition = Vector3.zero;                                     //当前场景块生成位置
        int _roadDirection = 0;                                                   //场景块朝向，上一个场景块
        this.diatance = 0;                                                        //场景块生成位置距离
        ModelTrackBlock _tabRoadInfo = null;                                      //场景块静态数据 
        // A TrackRatio of 1 or less is raised to 1, so pieces are never shrunk; every length,
        // width and scale below is multiplied by it.
        float _ratio = GameData.Static.tabLevelScene.data[_roadNum].TrackRatio;
        if (_ratio <= 1) _ratio = 1;
        Debug.LogError("当前赛道比例:" + _ratio);
        StarPoint = null;
        // Each id names a prefab under Road/ and, minus one, its row in tabTrackBlock, so ids
        // start at 1.
        for (int i = 0; i < _roadIds.Count; i++)
        {
            int _roadId = _roadIds[i];
            //加载对应资源
            GameObject goRoad = Instantiate(Resources.Load<GameObject>("Road/" + _roadId));

            var t = goRoad.transform.localScale;
            goRoad.transform.localScale = new Vector3(t.x * _ratio, t.y * _ratio, t.z * _ratio);
            if (StarPoint == null)
            {
                // Searching from the last child down, the first child holding a "CenterPoint"
                // wins; once StarPoint is set, later pieces are not searched.
                for (int j = goRoad.transform.childCount - 1; j >= 0; j--)
                {
                    Debug.LogError(goRoad.transform.GetChild(j));
                    if (goRoad.transform.GetChild(j).Find("CenterPoint") != null)
                    {
                        StarPoint = goRoad.transform.GetChild(j).Find("CenterPoint");
                        break;
                    }
                }
            }
            //修改材质
            foreach (var item in goRoad.GetComponentsInChildren<MeshRenderer>())
            {
                // Reading materials gives the renderer its own material instances, so copying the
                // style's properties into them leaves the shared assets untouched.
                for (int j = item.materials.Length - 1; j >= 0; j--)
                {
                    item.materials[j].CopyPropertiesFromMaterial(mats[GameData.Static.tabLevelScene.data[_roadNum].style]);
                }
            }

            _tabRoadInfo = GameData.Static.tabTrackBlock.data[_roadId - 1];
            goRoad.transform.SetParent(transform.GetChild(1));           
            float blockLength = _tabRoadInfo.length * _ratio;
            float blockWidth = _tabRoadInfo.width * _ratio;
            #region 计算位置 direction 0为x方向，1为z方向
            // A direction-0 piece always moves the cursor back along x by its length. A
            // direction-1 piece moves forward along z when it continues a z run. After an x piece
            // it turns instead, and so does a first direction-1 piece, since _roadDirection starts
            // at 0: with length 20, width 4 and ratio 1.5 the step is (-6, 0, 24).
            if (_tabRoadInfo.direction == 0 && _roadDirection == _tabRoadInfo.direction)
            _roadPosition += new Vector3(-blockLength, 0, 0);
            else if (_tabRoadInfo.direction == 1 && _roadDirection == _tabRoadInfo.direction)
            _roadPosition += new Vector3(0, 0, blockLength);
            else if (_tabRoadInfo.direction == 0)
            {
                _roadPosition += new Vector3(-blockLength, 0, 0);
            }
            else if (_tabRoadInfo.direction == 1)
            {
                _roadPosition += new Vector3(-blockWidth, 0, blockLength - blockWidth);
            }
            diatance += blockLength;  //计算生成下一个ui的距离
            #endregion
            goRoad.transform.position = _roadPosition;
            // Remembered so the next piece can tell a straight continuation from a turn, and so
            // the end marker knows which way the track ends.
            _roadDirection = _tabRoadInfo.direction;
        }

        // The first child of StarPoint's parent is cloned beside itself and mirrored against a
        // reference point. That reference is the first child of the last other branch of the
        // grandparent that has children. With the original at (0,0,0) and the reference at
        // (10,0,0), the copy lands at (-10,0,0); with no such branch, the copy keeps the
        // original's position.
        if (StarPoint != null)
        {
            Transform parent_prefabs = StarPoint.parent.GetChild(0);
            var bg_prefab_trans = UnityEngine.Object.Instantiate(parent_prefabs, parent_prefabs.parent);
            Transform parent_bg = parent_prefabs.parent;
            Transform parent_map_all = parent_bg.parent;
            Transform obj_all = null;
            for (int k = parent_map_all.childCount - 1; k >= 0; k--)
            {
                if (parent_map_all.GetChild(k) != parent_bg)
                {
                    if (parent_map_all.GetChild(k).childCount > 0)
                    {
                        obj_all = parent_map_all.GetChild(k).GetChild(0);
                        break;
                    }
                }
            }
            if (obj_all != null)
            {
                Vector3 _deviation_parent_pos = obj_all.position - parent_prefabs.position;

                bg_prefab_trans.position = parent_prefabs.position - _deviation_parent_pos;
            }
        }
        //生成字样
        GameObject goWordD = Instantiate(Resources.Load<GameObject>("Road/0"));
        // The end marker is the Road/0 prefab with one nested child switched off; it is turned by
        // the last piece's direction and pushed past the track's end.
        goWordD.transform.GetChild(0).GetChild(0).GetChild(0).gameObject.SetActive(false);
        goWordD.transform.SetParent(transform.GetChild(1));
        if (_roadDirection == 1)
        {
            goWordD.transform.localEulerAngles = new Vector3(0, -180, 0);
            // The end offset uses the last piece's width, scaled by _ratio in both branches.
            _roadPosition += new Vector3((_tabRoadInfo.width / 2 + 10) * _ratio, 0, 0);
        }
        else
        {
            goWordD.transform.localEulerAngles = new Vector3(0, 90, 0);
            _roadPosition += new Vector3(0, 0, (-_tabRoadInfo.width / 2 + 10) * _ratio);
        }
        // With width 4 and ratio 1.5, the marker sits 18 along x past a z-ending track, or 12
        // along z past an x-ending one.
        goWordD.transform.position = _roadPosition;
        var _scale = goWordD.transform.localScale;
        // Only x and z are scaled, so the marker widens with the track but keeps its height.
        goWordD.transform.localScale = new Vector3(_scale.x * _ratio, _scale.y, _scale.z * _ratio);
        cameraScene.SetActive(true);

        NewCar(new Vector3(StarPoint.position.x, 0, StarPoint.position.z));

    }

    /// <summary>
    /// 在指定位置生成车辆
    /// </summary>
    /// <param name="pos"></param>
    public void NewCar(Vector3 pos)
    {
        Debug.LogError("车辆生成");
        GameObject goCar = Instantiate(Resources.Load<GameObject>("Car"), transform.GetChild(0));
        tfCar = goCar.transform;
        car = goCar.GetComponent<Car>();
        goCar.transform.position = pos;
        cameraScene.GetComponent<CameraManager>().target = goCar.transform;

        // Only the list is emptied, not the mark objects, so the next ShowWheelPrint builds a
        // fresh set for this car.
        gosWheelPrints.Clear();
    }

    /// <summary>
    /// 动态适配地图
    /// </summary>
    /// <param name="pos"></param>
    public void AutoFitMap(Vector3 pos)
    {
        GameObject goCar = Instantiate(Resources.Load<GameObject>("Car"), transform.GetChild(0));
        tfCar = goCar.transform;
        car = goCar.GetComponent<Car>();
        goCar.transform.position = pos;
        cameraScene.GetComponent<CameraManager>().target = goCar.transform;
        // Unlike NewCar, the wheel-mark list is kept. After 0.02 s a ray is cast from 0.5 above
        // the car straight down for 1 unit. On a hit, the car moves to the CenterPoint under the
        // same parent as the hit object, with y set to 0.
        Observable.Timer(TimeSpan.FromSeconds(0.02f)).Subscribe(_ =>
        {
            RaycastHit hit;
            if (Physics.Raycast(new Ray
            {
                origin = goCar.transform.position + new Vector3(0, 0.5f, 0),
                direction = Vector3.down
            }, out hit, 1f))
            {
                Debug.LogError(hit.transform);
                var targetPos = hit.transform.parent.Find("CenterPoint").position;
                goCar.transform.position = new Vector3(targetPos.x, 0, targetPos.z);
            }
        });
    }

    public void ReviveCar()
    {
        if (keyHasRevive) return;
        if (null == tfRevive) return;
        keyHasRevive = true;
        NewCar(new Vector3(tfRevive.position.x, 0, tfRevive.position.z));
    }

    /// <summary>
    /// 车轮印记
    /// </summary>
    public void ShowWheelPrint()
    {
        // Runs only for a car with wheels and no marks yet. One mark is spawned per wheel up to
        // the first null wheel, and each mark starts 1 unit above its wheel.
        if (null == car) return;
        if (car.tfWheelsR.Count == 0) return;
        if (gosWheelPrints.Count != 0) return;
        for (int i = 0; i < car.tfWheelsR.Count; i++)
        {
            if (null == car.tfWheelsR[i]) break;
            gosWheelPrints.Add(Instantiate(Resources.Load<GameObject>("effect_c/Prefabs/effect_chalun"), transform.GetChild(0)));
        }
        for (int i = 0; i < gosWheelPrints.Count; i++)
        {
            if (null == gosWheelPrints[i]) break;
            gosWheelPrints[i].transform.position = new Vector3(
                car.tfWheelsR[i].position.x,
                car.tfWheelsR[i].position.y + 1,
                car.tfWheelsR[i].position.z);
        }
    }

    public void HideWheelPrint()
    {
        if (gosWheelPrints.Count == 0) return;

        // Each mark up to the first null entry is handed to EffAutoDestory.TryDestory, and the
        // list is then cleared.
        foreach (var item in gosWheelPrints)
        {
            if (null == item) break;
            item.GetComponent<EffAutoDestory>().TryDestory();
        }
        gosWheelPrints.Clear();
    }

    public void ShowFog()
    {
        // The smoke object is made once and reused while the reference holds; each call refills
        // the timer and re-enables emission on every particle system in it.
        if (null == goDriftFog)
        {
            goDriftFog = Instantiate(
                Resources.Load<GameObject>("effect_c/Prefabs/effect_piaoyiyan"),
                transform.GetChild(0));
            goDriftFog.transform.position = tfCar.position + new Vector3(0, 0.5f, 0);
        }
        secFog = secFogMax;
        foreach (var item in goDriftFog.GetComponentsInChildren<ParticleSystem>())
        {
            var emis = item.emission;
            emis.enabled = true;
        }
    }

    public void HideFog()
    {
        if (null == goDriftFog) return;

        // The reference is kept, so FogUpdate still follows the object until its timer runs out.
        goDriftFog.GetComponentInChildren<EffAutoDestory>().TryDestory();
    }

    public void StopFog()
    {
        if (null == goDriftFog) return;
        // StopPS runs before TryDestory, so the particle systems are stopped before the object is
        // handed off.
        goDriftFog.GetComponentInChildren<EffAutoDestory>().StopPS();
        HideFog();
    }

    public GiftBox CreateGiftBox(int idx, GiftBox.Type t)
    {
        // The box is parented to the start page's parking-lot cell at index idx, with no rotation,
        // and starts 720 units above the cell's world position; Show then receives the same idx
        // and type.
        Vector3 vec = SingleMonoBehaviour<UIManager>.Instance.FindPanle<UIFP>(UIPanelType.START_PAGE).parkingLot.cells[idx].transform.position + new Vector3(0f, 720f, 0f);
        Quaternion rot = Quaternion.Euler(Vector3.zero);
        Transform par = SingleMonoBehaviour<UIManager>.Instance.FindPanle<UIFP>(UIPanelType.START_PAGE).parkingLot.cells[idx].transform;
        var s = Instantiate(Resources.Load<GameObject>("Prefab/UI/GiftBox"), vec, rot, par).GetComponent<GiftBox>();
        s.Show(idx, t);
        return s;
    }


    public void Update()
    {
        Input.GetKeyDown(KeyCode.C);
    }

    private void FixedUpdate()
    {
    }

    private void LateUpdate()
    {
        // LateUpdate runs after every Update, so the effects track where the car ended up this
        // frame.
        FogUpdate();
        WheelPrintUpdate();
    }

    /// <summary>
    /// 飘移尾气
    /// </summary>
    public void FogUpdate()
    {
        if (null == tfCar) return;
        if (null == goDriftFog) return;
        if (secFog > 0)
        {
            // While more time remains than this frame took, the smoke follows 0.5 above the car.
            // On the last frame the reference is dropped without destroying the object, so the
            // next ShowFog creates a fresh one. With secFogMax 1 and 0.02 s frames, that is about
            // 50 frames.
            if (secFog > Time.deltaTime)
            {
                goDriftFog.transform.position = tfCar.position + new Vector3(0, 0.5f, 0);
                secFog -= Time.deltaTime;
            }
            else
            {
                goDriftFog = null;
                secFog = 0;
            }
        }
    }

    /// <summary>
    /// 车轮印记
    /// </summary>
    public void WheelPrintUpdate()
    {
        if (null == car) return;
        if (null == tfCar) return;
        // Marks are moved only while the car reports keyOnFloor; otherwise they stay where they
        // were left. Each mark sits 0.2 below its wheel and 0.5 along the car's forward axis.
        if (!car.keyOnFloor) return;
        if (gosWheelPrints.Count == 0) return;
        for (int i = 0; i < gosWheelPrints.Count; i++)
        {
            // Only the wheels that got a mark are followed; a missing wheel ended the marks.
            if (null == gosWheelPrints[i]) break;
            gosWheelPrints[i].transform.position =
                new Vector3(
                    car.tfWheelsR[i].position.x,
                    car.tfWheelsR[i].position.y - 0.2f,
                    car.tfWheelsR[i].position.z) +
                    tfCar.forward * 0.5f;
        }
    }

    /// <summary>
    /// Same clearing as the start of LoadScene, plus hiding the camera; diatance and StarPoint keep
    /// their values.
    /// </summary>
    public void ClearScene()
    {
        //删除所有地图
        for (int i = 0; i < transform.GetChild(0).childCount; i++)
        {
            Destroy(transform.GetChild(0).GetChild(i).gameObject);
        }
        for (int i = 0; i < transform.GetChild(1).childCount; i++)
        {
            Destroy(transform.GetChild(1).GetChild(i).gameObject);
        }
        cameraScene.SetActive(false);
    }

    public float GetLevelNum()
    {
        if (null == tfCar) return 0;
        // Adds the car's x and z distances from (-18, -9.5) and divides by diatance minus 12. A
        // car at (-38, 0, 30.5) with diatance 132 gives (20 + 40) / 120 = 0.5; with no car the
        // result is 0.
        return (Mathf.Abs(tfCar.position.x + 18f) + Mathf.Abs(tfCar.position.z + 9.5f)) / (diatance - 12f);
    }

}
