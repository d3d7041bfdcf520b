/*
 * Holds the story type, data holders and next scene id handed over by Init, and reloads a story
 * through csLoadStory on demand. Init must run before loadStory, because it fills every reference
 * loadStory uses and passes the data manager and story data on to _loadStoryManager. Loading first
 * clears cached data according to its two flags. A main story then loads from _loadSceId, while
 * any other type loads from the story data's SceneMasterId.
 */
using UnityEngine;

public class csReloadStoryManager : MonoBehaviour
{
    [SerializeField] private csLoadStoryManager _loadStoryManager;
    private StoryType _storyType;

    private csStoryDatas _storyDatas = null;
    private csStoryDataManager _dataManager = null;
    private csStory _story = null;

    private string _loadSceId = null;
    private string _strCompleteMessage = null;

    public void Awake()
    {

    }

    public void OnDestroy()
    {
        _storyDatas = null;
        _dataManager = null;
    }

    public void Init(StoryType storyType, csStoryDatas storyDatas, csStoryDataManager dataManager, csStory story, string loadSceId, string completeMessage)
    {
        _storyType = storyType;
        _storyDatas = storyDatas;
        _dataManager = dataManager;
        _story = story;
        _strCompleteMessage = completeMessage;
        _loadSceId = loadSceId;

        _loadStoryManager.Init(_dataManager, _storyDatas);
    }

    public void ResetNextSceId(string loadSceId)
    {
        // Changes which scene the next main-story load starts from; other story types ignore it.
        _loadSceId = loadSceId;
    }

    public void loadStory(bool isReleaseResourceData, bool isDifferenceLoad)
    {
        // Example: (true, false) clears both holders, (false, true) or (true, true) clears only
        // _storyDatas, and (false, false) keeps everything.
        if (isReleaseResourceData && isDifferenceLoad == false)
        {
            _storyDatas.clearData();
            _dataManager.clearData();
        }

        if (isDifferenceLoad)
        {
            _storyDatas.clearData();
        }

        switch (_storyType)
        {
            case StoryType.MAINSTORY:
                {
                    csLoadStory.loadMainStoryDetect(_loadStoryManager, _story.gameObject, _strCompleteMessage, true, isDifferenceLoad, _loadSceId, false);
                }
                break;
            default:
                {
                    csLoadStory.loadTestStory(_loadStoryManager, _story.gameObject, _strCompleteMessage, _storyDatas.SceneMasterId);
                }
                break;
        }
    }

    public void loadStory()
    {
        loadStory(true, false);
    }
}
