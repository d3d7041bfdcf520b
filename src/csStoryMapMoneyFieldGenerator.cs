/*
 * Builds one story map field from a comma-separated text grid. The public GenerateField loads the
 * text, and MapTableMaker turns it into string and integer tables. The private GenerateField then
 * walks the grid, placing season and stage items under _objPoints and connecting line sprites
 * under _objLines. Selection events from the created items are passed on through this component's
 * own events. ShowField and CloseField fade the panel's alpha, and the object is deactivated once
 * the alpha reaches zero.
 */
using UnityEngine;
using System.Collections.Generic;

public class csStoryMapMoneyFieldGenerator : MonoBehaviour {
  private const string PATH_LINEPREFAB = "Project/Money/Prefabs/StoryMap/StoryMapMoneyStageLine";
  /// <summary>
  /// Grid spacing: column c maps to local x = c * 49 and row r to local y = -r * 52 + 208, so row 0
  /// sits 208 above the origin and rows go downward. For example, row 2, column 3 lands at (147,
  /// 104).
  /// </summary>
  private const float CELL_W = 49f;
  private const float CELL_H = 52f;
  private const int CELL_ROW_MAX = 9;
  private const float CENTER_DIFF_Y = 208f;

  [SerializeField] private UIPanel _panel;
  [SerializeField] private GameObject _objLines;
  [SerializeField] private GameObject _objPoints;
  [SerializeField] private float _fadeDuration = 0.2f;

  private List<MoneySeasonData> _seasonDataList = new List<MoneySeasonData>();

  /// <summary>
  /// True from the first evUpdate of a fade until evEnd runs.
  /// </summary>
  private bool _isAnimating = false;

  private csMiniCharaManager _miniChara;


  public event csStoryMapMoneySeasonItem.SeasonItemSelect evSeasonItemSelect;
  public event csStoryMapMoneyStageItem.StageItemSelect evStageItemSelect;

  public UIPanel Panel { get { return _panel; } }
  public GameObject ObjLines { get { return _objLines; } }
  public GameObject ObjPoints { get { return _objPoints; } }
  public float FadeDuration { get { return _fadeDuration; } }
  public bool IsAnimating { get { return _isAnimating; } }

  private csStoryMapMoneyMapPageOneScreen _mapPage;
  public csStoryMapMoneyMapPageOneScreen MapPage {
    get { return _mapPage; }
    set { _mapPage = value; }
  }

  private csStoryMapMoneySeasonItem _parent;
  public csStoryMapMoneySeasonItem Parent {
    get { return _parent; }
    set { _parent = value; }
  }

  public List<MoneySeasonData> SeasonDataList {
    get { return _seasonDataList; }
    set { _seasonDataList = value; }
  }

  private csStoryMapMoneyStageItem _focusStageItem;
  /// <summary>
  /// Returns the focus stage found while this field was built. Failing that, it returns the first
  /// non-null focus stage from the season items' own SeasonGenerators, in the order GetSeasonItems
  /// returns them, or null.
  /// </summary>
  public csStoryMapMoneyStageItem FocusStageItem {
    get {
      if (_focusStageItem != null) {
        return _focusStageItem;
      }

      foreach (var seasonItem in GetSeasonItems()) {
        csStoryMapMoneyStageItem ret = null;
        if (seasonItem.SeasonGenerators != null) {
          ret = seasonItem.SeasonGenerators.FocusStageItem;
          if (ret != null) {
            return ret;
          }
        }
      }
      return null;
    }
  }


  /// <summary>
  /// Instantiates the generator prefab from Resources as a child of parent through
  /// NGUITools.AddChild and returns its component.
  /// </summary>
  public static csStoryMapMoneyFieldGenerator GetGenerator(GameObject parent) {
    string path = "Project/Thief/Prefabs/StoryMap/MoneyStoryMapFieldGenerator";
    var model = Resources.Load(path) as GameObject;
    return NGUITools.AddChild(parent, model).GetComponent<csStoryMapMoneyFieldGenerator>();
  }


  void OnDestroy() {
    evSeasonItemSelect = null;
    evStageItemSelect = null;
  }

  /// <summary>
  /// True only when no line sprite is found under _objLines and no stage or season item under
  /// _objPoints. GetComponentsInChildren without an argument skips inactive objects, so hidden
  /// items are not counted.
  /// </summary>
  public bool IsNoItems() {
    if (0 < GetLineItems().Length) { return false; }
    if (0 < GetStageItems().Length) { return false; }
    if (0 < GetSeasonItems().Length) { return false; }
    return true;
  }

  /// <summary>
  /// Destroy defers removal to the end of the frame, so the removed items are still returned by the
  /// Get methods until then.
  /// </summary>
  public void RemoveField() {
    foreach (var lineItem in GetLineItems()) {
      MonoBehaviour.Destroy(lineItem.gameObject);
    }

    foreach (var stageItem in GetStageItems()) {
      MonoBehaviour.Destroy(stageItem.gameObject);
    }

    foreach (var seasonItem in GetSeasonItems()) {
      MonoBehaviour.Destroy(seasonItem.gameObject);
    }
  }

  /// <summary>
  /// Returns every active UISprite below _objLines, including any sprite nested inside a line
  /// prefab.
  /// </summary>
  public UISprite[] GetLineItems() {
    return _objLines.GetComponentsInChildren<UISprite>();
  }

  public csStoryMapMoneyStageItem[] GetStageItems() {
    return _objPoints.GetComponentsInChildren<csStoryMapMoneyStageItem>();
  }

  public csStoryMapMoneySeasonItem[] GetSeasonItems() {
    return _objPoints.GetComponentsInChildren<csStoryMapMoneySeasonItem>();
  }

  private enum LineDirection {
    Vertical = 0,
    Horizon = 1,
  }

  private class MapTableMaker {
    public const char kMAPKEY_SEPARATED        = '_';
    public const int  kMAPKEY_SEPARATED_LENGTH = 1;
    public const string kMAPKEY_SEASON = "EPI";
    public const string kMAPKEY_STAGE  = "STA";

    public const int kMAPVALUE_SPACE  = 0;
    public const int kMAPVALUE_LINE   = 1;
    public const int kMAPVALUE_SEASON = 100;
    public const int kMAPVALUE_STAGE  = 101;

    public const string kMAP_SPACE  = "0";
    public const string kMAP_LINE   = "1";


    private int _focusSeasonIdNum = -1;
    private int _focusRouteIdNum  = -1;
    private int _focusStageIdNum  = -1;
    private List<string[]> _table;
    private int[,] _intTable;
    public List<string[]> Table { get { return _table; } }
    public int[,] IntTable { get { return _intTable; } }

    public int FocusSeasonIdNum { get { return _focusSeasonIdNum; } }
    public int FocusRouteIdNum { get { return _focusRouteIdNum; } }
    public int FocusStageIdNum { get { return _focusStageIdNum; } }


    public void SetFocus(int seasonIdNum, int routeIdNum, int stageIdNum) {
      _focusSeasonIdNum = seasonIdNum;
      _focusRouteIdNum = routeIdNum;
      _focusStageIdNum = stageIdNum;
    }

    /// <summary>
    /// Exact "1" or "0" map to line or space. Otherwise the cell must split on '_' into at least
    /// two parts whose first part is EPI or STA; for example, "STA_12" gives 101. Anything else,
    /// including "STA" alone or an empty cell, counts as space.
    /// </summary>
    private int GetMapValue(string mapValueString) {
      if (mapValueString.Equals(kMAP_LINE)) {
        return kMAPVALUE_LINE;
      }

      if (mapValueString.Equals(kMAP_SPACE)) {
        return kMAPVALUE_SPACE;
      }

      string[] values = mapValueString.Split(kMAPKEY_SEPARATED);
      if (kMAPKEY_SEPARATED_LENGTH < (values.Length)) {
        switch (values[0]) {
        case kMAPKEY_SEASON:
          return kMAPVALUE_SEASON;

        case kMAPKEY_STAGE:
          return kMAPVALUE_STAGE;

        default:
          break;
        }
      }
      return kMAPVALUE_SPACE;
    }

    /// <summary>
    /// Column count comes from the first line only. Missing cells of a shorter later row count as
    /// space, and longer rows keep their extra cells in Table but not in IntTable. A trailing newline
    /// yields a last row of "" that counts as space.
    /// </summary>
    public void MakeMapTable(string orgData) {
      // The old list is cleared and then replaced by a new one below, and IntTable is reallocated
      // to the new size on each call.
      if (_table != null) {
        _table.Clear();
      }

      string[] allLines = orgData.Split('\n');
      int rowNum = allLines.Length;
      int columnNum = allLines[0].Split(',').Length;

      _table = new List<string[]>();
      _intTable = new int[rowNum, columnNum];

      for (int row = 0; row < rowNum; row++) {
        string[] strVal = allLines[row].Split(',');

        for (int column = 0; column < columnNum; column++) {
          _intTable[row, column] = (column < strVal.Length) ? GetMapValue(strVal[column]) : kMAPVALUE_SPACE;
        }

        _table.Add(strVal);
      }
    }
  }


  /// <summary>
  /// filePath is resolved inside the MAP folder of the local documents path. Stages are looked up
  /// in seasonData, while seasons come from SeasonDataList, so that list must be filled before this
  /// call.
  /// </summary>
  public void GenerateField(string filePath, MoneySeasonData seasonData,
    int focusSeasonIdNum, int focusRouteIdNum, int focusStageIdNum)
  {
    // 1) パスを作る
    var fullPath = ResourcesLoadFromLocal.pathForDocumentsFile("MAP/" + filePath);
    // 2) テキストをローカルからロードする
    var orgData = ResourcesLoadFromLocal.LoadFromResourceZXT(fullPath);

    // マップテーブルを作る
    _mapData.MakeMapTable(orgData);
    _mapData.SetFocus(focusSeasonIdNum, focusRouteIdNum, focusStageIdNum);

    RemoveField();
    _focusStageItem = null;

    GenerateField(seasonData, _mapData);
  }

  /// <summary>
  /// Reused across calls; each call to GenerateField overwrites its tables and focus ids.
  /// </summary>
  private MapTableMaker _mapData = new MapTableMaker();

  /// <summary>
  /// Visits cells column by column, top to bottom within each column. Every positive cell may start
  /// a vertical and a horizontal segment. The two copies of IntTable record, per direction, which
  /// cells already belong to a found segment, so each run is traced once from its top or left end.
  /// Points are created during the scan, and line sprites are created at the end from the two
  /// segment dictionaries.
  /// </summary>
  private void GenerateField(MoneySeasonData seasonData, MapTableMaker maker) {
    int focusSeasonIdNum = maker.FocusSeasonIdNum;
    int focusRouteIdNum  = maker.FocusRouteIdNum;
    int focusStageIdNum  = maker.FocusStageIdNum;

    int[,] intTable = maker.IntTable;
    List<string[]> tbl = maker.Table;

    Dictionary<string, Vector2[]> lines  = new Dictionary<string, Vector2[]>();
    Dictionary<string, Vector2[]> lines2 = new Dictionary<string, Vector2[]>();

    // Separate copies are needed because GetLine zeroes cells in the table it is given, while
    // IntTable itself must stay intact for the neighbour checks.
    int[,] tmpIntTable  = CreateFilled(intTable);
    int[,] tmpIntTable2 = CreateFilled(intTable);

    for (int i1 = 0; i1 < intTable.GetLength(1); i1++) {
      for (int i0 = 0; i0 < intTable.GetLength(0); i0++) {
        var v = intTable[i0, i1];
        if (0 < v) {
          // 線分を整理してつなげておく
          for (int i2 = 0; i2 < 2; i2++) {
            LineDirection dir = (LineDirection)i2;
            bool isVertical = (dir == LineDirection.Vertical);
            var tmpTable = isVertical ? tmpIntTable : tmpIntTable2;
            // Zero here means an earlier segment in this direction already covered the cell.
            if (0 < tmpTable[i0, i1]) {
              // 向きに従ってつなげていく
              var line = GetLine(intTable, tmpTable, i1, i0, dir);

              if (line != null) {
                // 点がひと続きでつながっている=全部塗りつぶしてある場合は追加しない
                var destLines = isVertical ? lines : lines2;
                // The key is built from the integer endpoints, so a segment with the same
                // endpoints is added only once.
                var key = "x1:" + (int)line[0].x + ",y1:" + (int)line[0].y + ",x2:" + (int)line[1].x + ",y1:" + (int)line[1].y;
                if (!destLines.ContainsKey(key)) {
                  destLines.Add(key, line);
                }
              }
            }
          }

          // 点を出現させる
          switch (v) {
          case MapTableMaker.kMAPVALUE_SEASON:
            // データを取る
            string seasonSagaId = tbl[i0][i1].Remove(0, (MapTableMaker.kMAPKEY_SEASON.Length + 1));
            MoneySeasonData seasonData2 =
              _seasonDataList.Find(data => { return data.SceSeasonId.Equals(seasonSagaId); });

            csStoryMapMoneySeasonItem inst =
              Create_SeasonInstance(
                _objPoints,
                this,
                new Vector3(i1 * CELL_W, (-i0 * CELL_H) + CENTER_DIFF_Y, 0f),
                seasonData2,
                focusSeasonIdNum, focusRouteIdNum, focusStageIdNum
              ); 

            if (inst != null) {
              inst.evSeasonItemSelect += OnSeasonItemSelect;
            }
            break;

          case MapTableMaker.kMAPVALUE_STAGE:
            // データを取る
            string stageId = tbl[i0][i1].Remove(0, (MapTableMaker.kMAPKEY_STAGE.Length + 1));
            MoneyStageData stgData =
              seasonData.StageDataList.Find(data => { return data.StageID.Equals(stageId); });

            var stageInst = Create_StageInstance(
              _objPoints,
              new Vector3(i1 * CELL_W, (-i0 * CELL_H) + CENTER_DIFF_Y, 0f),
              stgData);
            if (stageInst != null) {
              stageInst.evStageItemSelect += OnStageItemSelect;

              // Only the first stage matching the focus ids becomes the focus item.
              // _focusStageItem is not reset here; the public GenerateField clears it before each
              // field is built.
              if (_focusStageItem == null) {
                if (stgData.SeasonIdNum == focusSeasonIdNum &&
                    stgData.RouteIdNum  == focusRouteIdNum &&
                    stgData.StageIdNum  == focusStageIdNum)
                {
                  _focusStageItem = stageInst;
                }
              }
            }
            break;

          default:
            break;
          }
        }
      }
    }

    // Vertical segments are drawn first, then horizontal ones; both go under _objLines.
    foreach (var key in lines.Keys) {
      Vector2[] pos = lines[key];
      // 線のオブジェクトを作り出す
      Create_LineInstance(_objLines, pos[0], pos[1]);
    }

    foreach (var key in lines2.Keys) {
      Vector2[] pos = lines2[key];
      // 線のオブジェクトを作り出す
      Create_LineInstance(_objLines, pos[0], pos[1]);
    }
  }


  // 配列のフィルされているかどうか用
  private int[,] CreateFilled(int[,] org) {
    // Plain element-by-element copy with the same dimensions.
    int[,] ret = new int[org.GetLength(0), org.GetLength(1)];
    for (int row = 0; row < org.GetLength(0); row++) {
      for (int column = 0; column < org.GetLength(1); column++) {
        ret[row, column] = org[row, column];
      }
    }
    return ret;
  }


  // 点と点の座標を取得  
  private Vector2[] GetLine(int[,] field, int[,] filledFlags, int x, int y, LineDirection dir) {
    // Walks from cell (x column, y row) toward -1 and then +1 along the direction while the
    // neighbour in field is positive, zeroing each visited cell in filledFlags. ret[0] is the top
    // or left end and ret[1] the bottom or right end, both as (column, row). For a horizontal run
    // at row 5 over columns 2 to 4, starting at column 2, ret[0] = (2,5), ret[1] = (4,5), and
    // columns 3 and 4 are cleared. The walk passes through season and stage cells as well.
    Vector2[] ret = new Vector2[2];
    bool isVertical = (dir == LineDirection.Vertical);

    int idxX, idxY;
    int offsetX = 0;
    int offsetY = 0;
    for (int i = 0; i < 2; i++) {
      if (isVertical) {
        // v: -1 -> 1
        offsetY = ((i % 2) == 0) ? -1 : 1;
      } else {
        // h: -1 -> 1
        offsetX = ((i % 2) == 0) ? -1 : 1;
      }

      // Each direction restarts at the origin cell.
      idxX = x;
      idxY = y;

      // 端っこチェック -1～１
      while (0 <= (idxX + offsetX) && (idxX + offsetX) < field.GetLength(1) &&
            0 <= (idxY + offsetY) && (idxY + offsetY) < field.GetLength(0) &&
            0 < field[idxY + offsetY, idxX + offsetX])
      { 
        idxX += offsetX;
        idxY += offsetY;
        filledFlags[idxY, idxX] = 0;
      }
      ret[i] = new Vector2(idxX, idxY);
    }

    // 一個もONヒットしなかった場合は間隔がとれてるので追加しない
    if (ret[0].x == x && ret[0].y == y && ret[1].x == x && ret[1].y == y) { return null; }

    // The start cell is cleared only when a segment is returned; an isolated cell stays set and
    // yields null again.
    filledFlags[y, x] = 0;
    return ret;
  }
  
  private GameObject Create_LineInstance(
    GameObject parent, Vector2 pos1, Vector2 pos2) {

    // The endpoints share a column only for vertical segments, since GetLine changes just one
    // coordinate.
    bool isVeriticalLine = ((int)pos1.x == (int)pos2.x);

    var model = Resources.Load(PATH_LINEPREFAB) as GameObject;
    var inst = NGUITools.AddChild(parent, model);
    var widget = inst.GetComponent<UIWidget>();

    // 片方の端の座標にして置いて
    inst.transform.localPosition = new Vector3(pos1.x * CELL_W, (-pos1.y * CELL_H) + CENTER_DIFF_Y, 0f);
    // With a left pivot at pos1, a -90 degree turn makes the sprite run downward toward larger
    // rows, matching how rows move down the screen.
    inst.transform.localRotation = Quaternion.Euler(0f, 0f, isVeriticalLine ? -90f : 0f);
    widget.pivot = UIWidget.Pivot.Left;

    int wLen = Mathf.Abs((int)(pos2.x - pos1.x));
    int hLen = Mathf.Abs((int)(pos2.y - pos1.y));

    // Length in pixels plus one sprite thickness so the line covers the end caps. For a 3-row
    // vertical span with height 10: 3 * 52 + 10 = 166. Both branches add the height.
    int val = (wLen < hLen) ? (int)(hLen * CELL_H + widget.height) : (int)(wLen * CELL_W + widget.height);
    widget.SetDimensions(val, widget.height);

    return inst;
  }

  /// <summary>
  /// Returns null without creating anything when seasonData is null. The position is passed to
  /// getItem here, whereas stages get their position set after creation.
  /// </summary>
  private static csStoryMapMoneySeasonItem Create_SeasonInstance(
    GameObject parent,
    csStoryMapMoneyFieldGenerator field,
    Vector3 pos,
    MoneySeasonData seasonData,
    int focusSeasonIdNum, int focusRouteIdNum, int focusStageIdNum)
  {
    csStoryMapMoneySeasonItem inst = null;
    if (seasonData != null) {
      inst = csStoryMapMoneySeasonItem.getItem(parent, field, pos, seasonData,
        focusSeasonIdNum, focusRouteIdNum, focusStageIdNum);
    }
    return inst;
  }

  private static csStoryMapMoneyStageItem Create_StageInstance(
    GameObject parent, Vector3 pos, MoneyStageData stageData)
  {
    csStoryMapMoneyStageItem inst = null;
    if (stageData != null) {
      inst = csStoryMapMoneyStageItem.getItem(parent, stageData);
      inst.transform.localPosition = pos;
    }
    return inst;
  }

  private void OnSeasonItemSelect(csStoryMapMoneySeasonItem item) {
    showSeasonMap(item);
  }

  /// <summary>
  /// For an unlocked season, this closes every other season's map, builds and shows this one,
  /// raises evSeasonItemSelect, and shows the mini character for the season. For a locked season,
  /// only the coin popup path runs.
  /// </summary>
  private void showSeasonMap(csStoryMapMoneySeasonItem item) {
    if (!item.CurrentData.IsLock) {
      var items = _objPoints.GetComponentsInChildren<csStoryMapMoneySeasonItem>();
      foreach (var e in items) {
        if (e != item) {
          e.CloseMap();
        }
      }

      // シーズンマップを表示（キャラがあるか無いかで3Dモデル表示するかの処理入れてます）
      item.GenerateSeason();
      item.ShowMap();

      if (evSeasonItemSelect != null) {
        evSeasonItemSelect(item);
      }

      // Loaded on first use as a child of this transform and reused for later selections.
      if (_miniChara == null) {
        _miniChara = csAssistFunc.LoadTargetProjectPrefab<csMiniCharaManager>(C.MAINROOT(), "StoryMap", "MiniChara");
        _miniChara.transform.parent = this.transform;
        _miniChara.transform.localPosition = Vector3.zero;
      }

      _miniChara.showCharWithSeasonId(item.CurrentData.SceSeasonId);

    } else {
      showRecommandRouteItemPopup(item);
    }
  }

  private void showRecommandRouteItemPopup(csStoryMapMoneySeasonItem item) {
    var setPopupInfo = C.GM().StrMgr.SetPopup.getSetPopupInfoWithMapSeasonId(item.CurrentData.SceSeasonId);
    // The popup appears only when popup info exists for the season and the player lacks the
    // recommended coin. Finishing a purchase reloads the story map scene.
    if (setPopupInfo != null && csRecommandCoinMoneyPopup.IsHaveRecommandCoin(C.GM(), setPopupInfo) == false) {
      var popup = csRecommandCoinMoneyPopup.createInstanceFromPrefab();
      popup.setData(setPopupInfo);
      popup.evFinishedBuyCoin += ReloadStoryMapScene;
    }
  }

  private void OnStageItemSelect(csStoryMapMoneyStageItem item) {
    if (evStageItemSelect != null) {
      evStageItemSelect(item);
    }
  }

  /// <summary>
  /// Does nothing if the panel is already fully shown. The object is activated before the fade so
  /// it is visible from alpha 0. evUpdate and evEnd are passed to the tween by name with gameObject
  /// as the target, so those methods must keep these names.
  /// </summary>
  public void ShowField(bool isAnimate) {
    if (_panel.alpha == 1f) { return; }
    this.gameObject.SetActive(true);

    if (isAnimate) {
      evUpdate(0f);
      iTweenManager.PlayWithHashTable(0f, 1f, _fadeDuration, 0f,
        "evUpdate", iTween.EaseType.linear.ToString(), iTween.LoopType.none, gameObject, "evEnd", gameObject);
    } else {
      evUpdate(1f);
      evEnd();
    }
  }

  /// <summary>
  /// Mirror of ShowField, fading from alpha 1 to 0. The object stays active until evEnd sees alpha
  /// 0.
  /// </summary>
  public void CloseField(bool isAnimate) {
    if (_panel.alpha == 0f) { return; }

    if (isAnimate) {
      evUpdate(1f);
      iTweenManager.PlayWithHashTable(1f, 0f, _fadeDuration, 0f,
        "evUpdate", iTween.EaseType.linear.ToString(), iTween.LoopType.none, gameObject, "evEnd", gameObject);
    } else {
      evUpdate(0f);
      evEnd();
    }
  }

  private void evUpdate(float v) {
    _isAnimating = true;
    _panel.alpha = v;
  }

  private void evEnd() {
    _isAnimating = false;
    // Deactivates only after a fade that ends at exactly 0, so a completed ShowField leaves the
    // object active.
    if (_panel.alpha == 0f) {
      this.gameObject.SetActive(false);
    }
  }

  /// <summary>
  /// Restarts the STORY_MAP scene with empty swap data after a coin purchase from the popup.
  /// </summary>
  private void ReloadStoryMapScene() {
    // シーンをリロード
    C.GM().MoveScene(csGameManager.SceneState.STORY_MAP, new csSceneSwapData());
  }
}
