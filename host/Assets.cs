// The host's stand-in for the engine's scene and prefab assets (see Program.cs): each scene as its asset
// would hold it, and each prefab's root class and contents where the prefab builder (the root class, with a
// child object for each serialized field) cannot know them.
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

public static partial class Program
{
	/// The scene table (each scene as its asset would hold it: the UI root tagged "MainRoot" with its
	/// camera, and the scene's root object built like a prefab, with its page folder and page prefab)
	/// and the prefab table (where a prefab's root class is not "cs" + its name).
	public static void RegisterTables()
	{
		Scene("Opening", typeof(csOpening));
		Scene("Login", typeof(csLogin), "Login", "LoginPage");
		Scene("ResourceDownload", typeof(csResourcesDownload), "ResourcesDownload", "ResourcesDownloadPage");
		Scene("Regist", typeof(csRegist), "Regist", "RegistPage");
		Scene("TopPage", typeof(csSceneBase), "", "TopPage");
		Scene("StoryMap", typeof(csStoryMap));
		Scene("LoadStory", typeof(csLoadStory), "LoadStory", "LoadStoryPage");
		Scene("ReadyStory", typeof(csReadyStory));
		Scene("Story", typeof(csStory), "Story", "StoryUserStatusView", typeof(csStoryBgmManager), StoryParts);
		Scene("StoryResult", typeof(csStoryResult));
		Scene("Shop", typeof(csShop), "Shop", "ShopPage");
		Scene("Help", typeof(csHelp), "Help", "HelpPage");
		Scene("Gacha", typeof(csGacha), "GachaMainPage", "GachaThiefMainPage");
		Scene("Mission", typeof(csMission));
		Scene("StaffRoll", typeof(csStaffRoll), "StaffRoll", "StaffRollPage");
		Scene("TestSound", typeof(csTestSoundMain), parts: go => Field<UILabel>(go, "_labelTitle").gameObject.AddComponent<csLabelCountupEffect>());
		// no story in this scene; its talk character, whose sprites draw through NGUI
		Scene("TestDepth2", typeof(csTestDepth2), parts: go => {
			Unset(Field<csStoryDoubtPhaseController>(go, "_doubtPhaseController"), "_story");
			csTalkChar chara = Part<csTalkChar>(go.transform, "_talkChar");
			Set(go.GetComponent<csTestDepth2>(), "_talkChar", new[] { chara });
			foreach (SsSprite sprite in chara.GetComponentsInChildren<SsSprite>(true))
				sprite.gameObject.AddComponent<UIUnityRenderer>();
		});
		Scene("TestDataUpdate", typeof(csTestDataUpdate));
		Scene("TestSS", typeof(csTestSS), parts: go => Field<TypeEffect>(go, "_typeEffect").gameObject.AddComponent<UILabel>());
		// the light test's background texture with a blank material; its lists of light colours and intensities are the scene
		// file's: here each holds the lights' own value only (Start sets the lights from them)
		Scene("TestLight", typeof(csTestLightMove), parts: go => {
			Field<UITexture>(go, "_texture").material = new Material(Shader.Find("Default"));
			Set(go.GetComponent<csTestLightMove>(), "_lightColor", new[] { Color.white });
			Set(go.GetComponent<csTestLightMove>(), "_lightIntensitys", new[] { 1f });
			Set(go.GetComponent<csTestLightMove>(), "_directionLightIntensitys", new[] { 1f });
		});
		Scene("Test3DRoom", typeof(cs3DRoom), parts: go => {
			Field<TypeEffect>(go, "_typeEffect").gameObject.AddComponent<UILabel>();	// the label it types into
			Button(go.transform.Find("_objBtn").gameObject, go.GetComponent<cs3DRoom>(), "NextScenario");	// on once the talk starts
		});
		Scene("TestDoubtAnimation", typeof(csTestDoubtAnimation));
		EngineLoop.RegisterPrefab("Project/Thief/Prefabs/Common/LoadingMessage", typeof(UILabel));
		EngineLoop.RegisterPrefab("Project/Thief/Prefabs/Login/LoginPage", null, go => {
			// the download part inside the login page: its own page; csLoginPage.Start starts it
			csResourcesDownload download = go.GetComponentInChildren<csResourcesDownload>();
			Page(download, "ResourcesDownload", "ResourcesDownloadPage");
			download.playAutomatically = false;
		});
		// the buttons' targets as the assets hold them
		EngineLoop.RegisterPrefab("Project/Thief/Prefabs/Common/CheckTermPopup", null, go =>
			Field<UIToggle>(go, "_toggleCheck").onChange.Add(new EventDelegate(go.GetComponent<csCheckTermPopup>(), "OnToggleCheck")));
		EngineLoop.RegisterPrefab("Project/Thief/Prefabs/TopPage", typeof(csTopThiefTopPage), TopPage);
		// the detect top page's old top page: its buttons to the test scenes, and its grid's scene items (buttons named
		// by scene id, whose touch asks the server to jump there: version 1)
		EngineLoop.RegisterPrefab("Prefabs/TopPage/TopPageOld", typeof(csTopPage), go => {
			Set(go.GetComponent<csTopPage>(), "_toppageVersion", 1);
			foreach (string test in new[] { "TestSound:OnStartTestSound", "TestLight:OnStartLightTest", "Test3DRoom:OnStart3DTestRoom",
				"TestSS:OnStartTestSpriteStudio", "TestDoubtAnimation:OnStartDoubtAnimation", "TestDepth2:OnMoveDdrawTest" })
				Child<UIButton>(go.transform, "Button" + test.Split(':')[0]).onClick.Add(new EventDelegate(go.GetComponent<csTopPage>(), test.Split(':')[1]));
		});
		// the doubt effects: their clip (played at once), whose events show the doubt character (a talk character's parts,
		// its own clip played then), the light orb, the particle, and the end
		foreach (string doubt in new[] { "DoubtTrue", "DoubtFalse" })
			EngineLoop.RegisterPrefab("Prefabs/Story/Animation/" + doubt, typeof(csDoubtAnimation), go => {
				csDoubtAnimation effect = go.GetComponent<csDoubtAnimation>();
				Clip(effect, "_animation", doubt, 3f, "evStartAnimation", "evCallDoubtChar", "evStartLightOrb", "evCallParticle", "evDisableTexture", "evFinishAnimation");
				go.animation.clip = go.animation.GetClip(doubt);
				go.animation.playAutomatically = true;
				Unset(effect, "_animDoubtChar");
				csDoubtCharAnimation chara = Part<csDoubtCharAnimation>(go.transform, "_animDoubtChar");
				Set(effect, "_animDoubtChar", chara);
				Clip(chara, "_animation", "DoubtChar", 1.5f, "evStartAnimation", "evSetBGActive", "evSetRainbowActive", "evChangeFace", "evFinishCharAnimation", "evFinishAnimation");
				chara.animation.clip = chara.animation.GetClip("DoubtChar");
			});
		EngineLoop.RegisterPrefab("Prefabs/TopPage/setCurrentSceneItem", typeof(UIButton), go => Child<UILabel>(go.transform, "Label"));
		// the story's page, its reload and its tutorial (whose draw draws the tutorial's rows)
		EngineLoop.RegisterPrefab("Project/Thief/Prefabs/Story/StoryUserStatusView", null, StoryPage);
		EngineLoop.RegisterPrefab("Prefabs/Story/LoadStory", typeof(csReloadStoryManager));
		EngineLoop.RegisterPrefab("Prefabs/Common/Tutorial", null, go => {
			Unset(Field<csStoryDraw>(go, "_draw"), "_story");
			DrawParts(Field<csStoryDraw>(go, "_draw"));
			BackRefs(go);
		});
		// what the assets hold besides their root
		foreach (string size in new[] { "Popup", "PopupL", "PopupLScroll" })
			EngineLoop.RegisterPrefab("Project/Thief/Prefabs/Common/" + size, typeof(csPopup), go => {
				go.AddComponent<UIPanel>();
				go.GetComponent<csPopup>().lbTitle.AddComponent<UILabel>();
				go.GetComponent<csPopup>().lbMessage.AddComponent<UILabel>();
				// the buttons, off until the popup's type turns them on
				Button(go.GetComponent<csPopup>().imgbtnOk, go.GetComponent<csPopup>(), "OnOk");
				Button(go.GetComponent<csPopup>().imgbtnYes, go.GetComponent<csPopup>(), "OnYes");
				Button(go.GetComponent<csPopup>().imgbtnNo, go.GetComponent<csPopup>(), "OnNo");
			});
		EngineLoop.RegisterPrefab("Project/Thief/Prefabs/Common/BottomMessage", typeof(csBottomMessagePop), typeof(UIPanel));
		EngineLoop.RegisterPrefab("Project/Thief/Prefabs/Common/AgeVerificationPopup", null, typeof(UIPanel));
		EngineLoop.RegisterPrefab("Project/Thief/Prefabs/Shop/ShopGemListItem", null, typeof(UIButton));
		EngineLoop.RegisterPrefab("Project/Thief/Prefabs/AnotherStoryListPage", typeof(csAnotherStoryPage));
		EngineLoop.RegisterPrefab("Project/Thief/Prefabs/StoryMap/StoryMapThiefViaCoverFlowPage", null, go => {
			go.AddComponent<UIPanel>();
			new GameObject("Content").transform.parent = go.transform;
			// the cover flow: a grid of chapter items in the scroll view, centred and scaled, and the item prefab
			csStoryMapThiefViaCoverFlowController flow = Field<csStoryMapThiefViaCoverFlowController>(go, "_viaCoverFlowController");
			GameObject grid = Child<UIGrid>(flow._scrollView.transform, "Grid").gameObject;
			grid.AddComponent<UICenterOnChild>();
			Object.DestroyImmediate(flow._centerOnChildScale.gameObject);
			flow._centerOnChildScale = grid.AddComponent<csCenterOnChildScale>();
			Object.DestroyImmediate(flow.viaCoverFlowItemPrefab);
			flow.viaCoverFlowItemPrefab = (GameObject)Resources.Load("Project/Thief/Prefabs/StoryMap/StoryMapThiefViaCoverFlowItem");
		});
		// a chapter's play button plays it
		EngineLoop.RegisterPrefab("Project/Thief/Prefabs/StoryMap/StoryMapThiefViaCoverFlowItem", null, go =>
			Field<csStoryMapThiefPlayBtn>(go, "_playBtn")._button.onClick.Add(new EventDelegate(go.GetComponent<csStoryMapThiefViaCoverFlowItem>(), "OnPlayCurrent")));
		EngineLoop.RegisterPrefab("Project/Thief/Prefabs/StoryMap/MoneyStoryMapFieldGenerator", typeof(csStoryMapMoneyFieldGenerator));
		EngineLoop.RegisterPrefab("Project/Money/Prefabs/StoryMap/StoryMapMoneyStageLine", typeof(UISprite));
		// the money map's pages (season, stage, scene), each on its panel, under the page that shows them
		EngineLoop.RegisterPrefab("Project/Thief/Prefabs/StoryMap/StoryMapMoneyMapPage", null, go => {
			BackRefs(go);
			foreach (string page in new[] { "_mapSeason", "_mapStage", "_mapScene" })
				go.transform.Find(page).gameObject.AddComponent<UIPanel>();
		});
		EngineLoop.RegisterPrefab("Project/Thief/Prefabs/StoryMap/StoryMapMoneyDobonListPopup", null, typeof(UIPanel));
		// the money stage's start-point popup: its start and continue buttons
		EngineLoop.RegisterPrefab("Project/Thief/Prefabs/StoryMap/MoneyStoryMapSelectStartPointPopup", typeof(csStoryMapMoneySelectStartPointPopup), go => {
			csStoryMapMoneySelectStartPointPopup popup = go.GetComponent<csStoryMapMoneySelectStartPointPopup>();
			Field<Transform>(go, "_objectButtonStart").gameObject.AddComponent<UIButton>().onClick.Add(new EventDelegate(popup, "OnMoveStartPoint"));
			Field<Transform>(go, "_objectButtonContinue").gameObject.AddComponent<UIButton>().onClick.Add(new EventDelegate(popup, "OnContinue"));
		});
		EngineLoop.RegisterPrefab("Project/Thief/Prefabs/ReadyStory/ReadyStoryPage", typeof(csReadyStoryThiefPage));
		EngineLoop.RegisterPrefab("Project/Thief/Prefabs/StoryResult/StoryResultDetectSpeeches", typeof(csStoryResultSpeeches), DetectSpeeches);
		// the detect results: the reinvestigation's cards in a centred grid in its scroll view (its view a card wide, so
		// that the first card sits at the centre), each a button, and the agent's line typed into its label; the liars'
		// clips; the perfect result's places for the packs it opens
		EngineLoop.RegisterPrefab("Project/Thief/Prefabs/StoryResult/StoryResultDetectReinvestigation", null, go => {
			Transform grid = Field<UIGrid>(go, "_grid").transform;
			grid.parent = Field<UIScrollView>(go, "_scrollView").transform;
			Field<UIScrollView>(go, "_scrollView").panel.baseClipRegion = new Vector4(0f, 0f, 100f, 200f);
			TypeOn(go.GetComponent<csStoryResultDetectReinvestigation>(), "_typeEffect", "_labelNormal");
			Object.DestroyImmediate(Field<UICenterOnChild>(go, "_centerOnChild").gameObject);
			Set(go.GetComponent<csStoryResultDetectReinvestigation>(), "_centerOnChild", grid.gameObject.AddComponent<UICenterOnChild>());
		});
		EngineLoop.RegisterPrefab("Project/Thief/Prefabs/StoryResult/DetectReinvestigationItem", typeof(csStoryResultDetectReinvestigationItem), go =>
			go.AddComponent<UIButton>().onClick.Add(new EventDelegate(go.GetComponent<csStoryResultDetectReinvestigationItem>(), "OnTouchItem")));
		EngineLoop.RegisterPrefab("Project/Thief/Prefabs/StoryMap/StoryMapDetectProfile", null, typeof(UIPanel));
		EngineLoop.RegisterPrefab("Project/Thief/Prefabs/StoryMap/StoryMapDetectItem", null, go =>
			go.AddComponent<UIButton>().onClick.Add(new EventDelegate(go.GetComponent<csStoryMapDetectItem>(), "OnItemSelect")));
		// the money result's end animation, whose sprite draws through NGUI
		EngineLoop.RegisterPrefab("Project/Thief/Prefabs/StoryResult/StoryResultMoneyPage", null, go =>
			Field<SsSprite>(go, "_spriteAniEnding").gameObject.AddComponent<UIUnityRenderer>());
		// the money result's advice views: the label the advice is typed into, and the button that shows once it is typed
		// goes on to the ready page
		foreach (string advice in new[] { "StoryResultMoneyDobonAdvice", "StoryResultMoneyGoodNormalAdvice" })
			EngineLoop.RegisterPrefab("Project/Thief/Prefabs/StoryResult/" + advice, null, go => {
				Field<TypeEffect>(go, "_typeEffect").gameObject.AddComponent<UILabel>();
				Field<Transform>(go, "_objBtn").gameObject.AddComponent<UIButton>().onClick.Add(new EventDelegate(go.GetComponent<csStoryResultMoneyAdviceBase>(), "OnNextProc"));
			});
		// the season's result: on its panel, the side stories it opens (three items, and the places for one, two or three),
		// and its buttons, the first result's to the map only
		EngineLoop.RegisterPrefab("Project/Thief/Prefabs/StoryResult/StoryResultThiefSeason", null, go => {
			csStoryResultThiefSeason result = go.GetComponent<csStoryResultThiefSeason>();
			go.AddComponent<UIPanel>();
			Set(result, "_items", Enumerable.Range(1, 3).Select(i => {
				csStoryResultThiefSideItem item = Part<csStoryResultThiefSideItem>(go.transform, "SideItem" + i);
				item.gameObject.AddComponent<UIButton>().onClick.Add(new EventDelegate(item, "OnTouchItem"));
				return item;
			}).ToArray());
			Set(result, "_positions", Enumerable.Range(1, 3).Select(n => {
				Transform places = Child<Transform>(go.transform, "Positions" + n);
				for (int i = 1; i <= n; i++)
					Child<Transform>(places, "Position" + i);
				return places;
			}).ToArray());
			Transform buttons = go.transform.Find("_objectBtnDefault");
			Child<UIButton>(buttons, "BtnNextStory").onClick.Add(new EventDelegate(result, "OnMoveNextStory"));
			Child<UIButton>(buttons, "BtnStoryMap").onClick.Add(new EventDelegate(result, "OnMoveStoryMap"));
			Child<UIButton>(go.transform.Find("_objectBtnFirstTime"), "BtnStoryMap").onClick.Add(new EventDelegate(result, "OnMoveStoryMap"));
		});
		EngineLoop.RegisterPrefab("Project/Thief/Prefabs/Mission/KaitouType1", typeof(csMissionKaitouType1));
		EngineLoop.RegisterPrefab("Project/Thief/Prefabs/Mission/KaitouType2", typeof(csMissionKaitouType2));
		// the shop: its two tabs are its pages (the gem tab shown first) and point back at it, the tab sprites are
		// buttons, and so are the rows
		EngineLoop.RegisterPrefab("Project/Thief/Prefabs/Shop/ShopPage", null, go => {
			csShopTabBase[] tabs = { Field<csShopGem>(go, "_shopGem"), Field<csShopItem>(go, "_shopItem") };
			foreach (csShopTabBase tab in tabs) {
				Object.DestroyImmediate(tab.ShopPage.gameObject);
				Set(tab, "_shopPage", go.GetComponent<csShopPage>());
			}
			Set(go.GetComponent<csShopPage>(), "_pages", new[] { tabs[0].gameObject, tabs[1].gameObject });
			tabs[1].gameObject.SetActive(false);
			Field<UISprite>(go, "_spriteBtnGem").gameObject.AddComponent<UIButton>();
			Field<UISprite>(go, "_spriteSetItem").gameObject.AddComponent<UIButton>();
		});
		EngineLoop.RegisterPrefab("Project/Thief/Prefabs/Shop/ShopItemListItem", null, typeof(UIButton));
		// the gacha: its page is a panel, its mission page and draw popup, the draw's ten cards and their "+N" effect
		EngineLoop.RegisterPrefab("Project/Thief/Prefabs/GachaMainPage/GachaThiefMainPage", null, typeof(UIPanel));
		EngineLoop.RegisterPrefab("Project/Thief/Prefabs/GachaMainPage/ThiefMissionPage", typeof(csGachaThiefMissionPage));
		EngineLoop.RegisterPrefab("Project/Thief/Prefabs/Common/ThiefGachaStardustPopup", typeof(csThiefGachaStardustPopop), go => {
			Set(go.GetComponent<csThiefGachaStardustPopop>(), "_spriteStardustResultMultiCards", Enumerable.Range(1, 10).Select(i => Child<UISprite>(go.transform, "Card" + i)).ToArray());
			Set(go.GetComponent<csThiefGachaStardustPopop>(), "_prefabPlusEffect", Resources.Load("Project/Thief/Prefabs/Common/ThiefGachaStardustPlusEffect"));
		});
		EngineLoop.RegisterPrefab("Project/Thief/Prefabs/Common/ThiefGachaStardustPlusEffect", null, typeof(csStoryTranslate));
		EngineLoop.RegisterPrefab("Project/Thief/Prefabs/Common/SharePopup", null, typeof(UIPanel));
		EngineLoop.RegisterPrefab("Project/Thief/Prefabs/Common/ShareSnsPopup", null, typeof(UIPanel));
		EngineLoop.RegisterPrefab("Project/Thief/Prefabs/Common/ReviewPleasePopup", null, typeof(UIPanel));
		// the age asked before the first purchase: its year and month wheels, each a wrap of rows that it centres
		EngineLoop.RegisterPrefab("Project/Thief/Prefabs/Common/SelectAgePopup", null, go => {
			foreach (string wheel in new[] { "01", "02" }) {
				Object.DestroyImmediate(Field<UICenterOnChild>(go, "_centerOnChild" + wheel).gameObject);
				Set(go.GetComponent<csSelectAgePopup>(), "_centerOnChild" + wheel, Field<UIWrapContent>(go, "_wrap" + wheel).gameObject.AddComponent<UICenterOnChild>());
			}
		});
		EngineLoop.RegisterPrefab("Project/Thief/Prefabs/Common/PickerItemYear", typeof(csPickerItem));
		EngineLoop.RegisterPrefab("Project/Thief/Prefabs/Common/PickerItemMonth", typeof(csPickerItem));
		// the map's daily login draw: the cards to pick from, each a button that turns over, and the receive button
		EngineLoop.RegisterPrefab("Project/Thief/Prefabs/Common/ThiefStarLoginPopup", typeof(csThiefStarLoginPopop), go => {
			csThiefStarLoginCard[] cards = Enumerable.Range(1, 3).Select(i => Child<csThiefStarLoginCard>(go.transform, "StarLoginCard" + i)).ToArray();
			foreach (csThiefStarLoginCard card in cards) {
				Set(card, "_objectCard", Child<Transform>(card.transform, "Card").gameObject);
				foreach (string sprite in new[] { "_spriteCardBack", "_spriteCardFront", "_spriteCardShadow" })
					Set(card, sprite, Child<UISprite>(card.transform, sprite));
				Set(card, "_button", card.gameObject.AddComponent<UIButton>());
				card.GetComponent<UIButton>().onClick.Add(new EventDelegate(card, "OnSelectedCard"));
			}
			Set(go.GetComponent<csThiefStarLoginPopop>(), "_cards", cards);
			Field<UIButton>(go, "_buttonCardResultReceive").onClick.Add(new EventDelegate(go.GetComponent<csThiefStarLoginPopop>(), "OnReceiveStar"));
		});
		// the story's doubt: the group result and the answer's effect, with their panels, their clips' events and the label
		// of the coins earned
		EngineLoop.RegisterPrefab("Project/Thief/Prefabs/Story/SelectThiefDoubtResult", null, go => {
			go.AddComponent<UIPanel>();
			Set(go.GetComponent<csSelectThiefDoubtResult>(), "_labelAddCoins", new[] { Child<UILabel>(go.transform.Find("_objContent"), "LabelAddCoin") });
			Clip(go.GetComponent<csSelectThiefDoubtResult>(), "_anim", "DoubtSelectResult", 2f, "evAniPlayParticle", "evAniFinishAnimation");
		});
		EngineLoop.RegisterPrefab("Project/Thief/Prefabs/Story/SelectThiefDoubtSemiResult", null, go => {
			go.AddComponent<UIPanel>();
			csSelectThiefDoubtSemiResult effect = go.GetComponent<csSelectThiefDoubtSemiResult>();
			Set(effect, "_labelAddCoins", new[] { Child<UILabel>(go.transform.Find("_objCorrect"), "LabelAddCoin") });
			Clip(effect, "_anim", "DoubtSelectSemiResult", 1.5f, "evAniFinished");
			Clip(effect, "_anim", "DoubtSelectSemiResultGood", 1.5f, "evAniFinished");
			Clip(effect, "_anim", "DoubtSelectSemiResultFault", 1.5f, "evAniFinished");
		});
		// what a side story's end unlocked: on its panel, shown by its own clip, whose end closes it
		EngineLoop.RegisterPrefab("Project/Thief/Prefabs/Story/GetCharaInfoPopup", typeof(csStoryThiefCharaInfoGetPopup), go => {
			go.AddComponent<UIPanel>();
			Animation anim = go.AddComponent<Animation>();
			anim.AddClip(new AnimationClip { length = 1.5f, events = new[] { new AnimationEvent { functionName = "evAniFinished", time = 1.5f } } }, "GetInfo");
			anim.clip = anim.GetClip("GetInfo");
			anim.playAutomatically = true;
		});
		// the name, serial code and move-device popups: their panels, and the labels their inputs write and their alerts
		EngineLoop.RegisterPrefab("Project/Thief/Prefabs/Common/RegistNamePopup", null, go => {
			go.AddComponent<UIPanel>();
			csRegistNamePopup popup = go.GetComponent<csRegistNamePopup>();
			popup.inputFirstName.label = popup.lbFirstName.AddComponent<UILabel>();
			popup.inputLastName.label = popup.lbLastName.AddComponent<UILabel>();
			popup.lbAlert.AddComponent<UILabel>();
		});
		EngineLoop.RegisterPrefab("Project/Thief/Prefabs/Common/SerialcodePopup", null, go => {
			go.AddComponent<UIPanel>();
			csSerialcodePopup popup = go.GetComponent<csSerialcodePopup>();
			popup.inputCode.label = popup.lbCode.AddComponent<UILabel>();
			popup.lbAlert.AddComponent<UILabel>();
		});
		foreach (string name in new[] { "MoveDevicePopup", "MoveDevicePage" })
			EngineLoop.RegisterPrefab("Project/Thief/Prefabs/Common/" + name, null, go => {
				go.AddComponent<UIPanel>();
				csMoveDevicePopup popup = go.GetComponent<csMoveDevicePopup>();
				popup.inputAuthCode.label = popup.lbAuthCode.AddComponent<UILabel>();
				popup.inputAuthPass.label = popup.lbAuthPass.AddComponent<UILabel>();
				popup.lbAlert.AddComponent<UILabel>();
			});
		EngineLoop.RegisterPrefab("Project/Thief/Prefabs/Common/MoveDeviceTop", null, typeof(UIPanel));
		EngineLoop.RegisterPrefab("Project/Thief/Prefabs/Common/OptionMainPage", null, go => {
			go.AddComponent<UIPanel>();
			Field<UIScrollView>(go, "_scroll").gameObject.AddComponent<UIPanel>();
		});
		// help: the two tabs (the help list, the questions from the server), each on its panel, with their tab buttons;
		// the staff roll button
		EngineLoop.RegisterPrefab("Project/Thief/Prefabs/Help/HelpPage", null, go => {
			csHelpPage page = go.GetComponent<csHelpPage>();
			Set(page, "_tabPanels", new[] { go.transform.Find("_helpHelp").gameObject.AddComponent<UIPanel>(), QuestionPanel(go.transform.Find("_helpQuestion").gameObject) });
			Set(page, "_widgetTabBtnDefault", new[] { Child<UIWidget>(go.transform, "TabHelp"), Child<UIWidget>(go.transform, "TabQuestion") });
			Set(page, "_tabBtnLabels", new[] { Child<UILabel>(go.transform, "TabHelpLabel"), Child<UILabel>(go.transform, "TabQuestionLabel") });
			Field<Transform>(go, "_objStaffRollButton").gameObject.AddComponent<UIButton>().onClick.Add(new EventDelegate(page, "OnStaffRoll"));
		});
		EngineLoop.RegisterPrefab("Project/Thief/Prefabs/Help/HelpQuestion", null, go => QuestionPanel(go));
		EngineLoop.RegisterPrefab("Project/Thief/Prefabs/Help/HelpQuestionItem", null, go =>
			go.AddComponent<UIButton>().onClick.Add(new EventDelegate(go.GetComponent<csHelpQuestionItem>(), "OnSelectItem")));
		// the character information: the persons' three pages on their scroll view (its panel), with one person, a button
		// for the profiles table's char_no 1, on the first page; the story's history popup on its panel, with its rows (a
		// line and its speaker's name, a line alone: their labels on the row's widget)
		EngineLoop.RegisterPrefab("Project/Thief/Prefabs/InformationPage", null, go => {
			go.AddComponent<UIPanel>();
			csInformationPerson persons = Field<csInformationPerson>(go, "_informationPerson");
			Field<UIScrollView>(persons.gameObject, "_scrollView").gameObject.AddComponent<UIPanel>();
			var pages = Enumerable.Range(1, 3).Select(i => Child<Transform>(persons.transform, "PersonPage" + i).gameObject).ToList();
			Set(persons, "_objPersonPages", pages);
			Set(persons, "_personItems", new[] { 1 }.Select(no => {
				csInformationPersonItem item = Part<csInformationPersonItem>(pages[0].transform, "Person" + no);
				item.charNo = no;
				item.gameObject.AddComponent<UIButton>().onClick.Add(new EventDelegate(item, "OnTouched"));
				return item;
			}).ToList());
		});
		EngineLoop.RegisterPrefab("Project/Thief/Prefabs/Story/StoryHistory2Popup", null, go => {
			go.AddComponent<UIPanel>();
			csStoryHistory2Popup popup = go.GetComponent<csStoryHistory2Popup>();
			Unset(popup, "_prefabMessage");
			Set(popup, "_prefabMessage", Resources.Load("Project/Thief/Prefabs/Story/StoryHistoryMessageItem"));
			Unset(popup, "_prefabOnlyMessage");
			Set(popup, "_prefabOnlyMessage", Resources.Load("Project/Thief/Prefabs/Story/StoryHistoryOnlyMessage"));
		});
		EngineLoop.RegisterPrefab("Project/Thief/Prefabs/Story/StoryHistoryMessageItem", null, typeof(UIWidget));
		EngineLoop.RegisterPrefab("Project/Thief/Prefabs/Story/StoryHistoryOnlyMessage", null, typeof(UIWidget));
		EngineLoop.RegisterPrefab("Project/Thief/Prefabs/Common/GemHistoryPopup", null, typeof(UIPanel));
		EngineLoop.RegisterPrefab("Project/Thief/Prefabs/Common/NoticeList", null, typeof(UIPanel));
		// the inquiry form: its panels, and its two inputs, which write the e-mail and message labels that it sends
		EngineLoop.RegisterPrefab("Project/Thief/Prefabs/Common/WebInquiry", null, go => {
			go.AddComponent<UIPanel>();
			go.transform.Find("_objCategoryPop").gameObject.AddComponent<UIPanel>();
			Field<UIInput>(go, "_inputContent").label = Field<UILabel>(go, "_labelContent");
			Child<UIInput>(go.transform, "InputEmail").label = Field<UILabel>(go, "_labelEmail");
		});
		// options: the popups (a story that opens one sets its story), the rows' buttons, the slider's right part and its target
		EngineLoop.RegisterPrefab("Project/Thief/Prefabs/Common/Option/ThiefOptionPopup2", typeof(csThiefOptionPopup), OptionPopup);
		EngineLoop.RegisterPrefab("Project/Thief/Prefabs/Common/Option/ThiefOptionPopup3", typeof(csThiefOptionPopup), OptionPopup);
		EngineLoop.RegisterPrefab("Project/Thief/Prefabs/Common/Option/MutableOptionPopup", null, OptionPopup);
		EngineLoop.RegisterPrefab("Project/Thief/Prefabs/Common/Option/MutableOptionSwitch", null, go =>
			go.AddComponent<UIButton>().onClick.Add(new EventDelegate(go.GetComponent<csMutableOptionSwitch>(), "OnSwitch")));
		EngineLoop.RegisterPrefab("Project/Thief/Prefabs/Common/Option/MutableOptionButton", null, go =>
			go.AddComponent<UIButton>().onClick.Add(new EventDelegate(go.GetComponent<csMutableOptionButton>(), "OnSelected")));
		EngineLoop.RegisterPrefab("Project/Thief/Prefabs/Common/Option/MutableOptionSlider", null, go => {
			new GameObject("Right").transform.parent = go.transform;
			Field<UISlider>(go, "_slider").onChange.Add(new EventDelegate(go.GetComponent<csMutableOptionSlider>(), "evSliderValueChanged"));
		});
		// the staff roll: its speed slider at 1x, its skip button, and each label's eight shadows
		EngineLoop.RegisterPrefab("Project/Thief/Prefabs/StaffRoll/StaffRollPage", null, go => {
			Field<UISlider>(go, "_sliderSpeed").value = 0.5f;
			Field<Transform>(go, "_objSkipButton").gameObject.AddComponent<UIButton>().onClick.Add(new EventDelegate(go.GetComponent<csStaffRollPage>(), "OnSkip"));
		});
		EngineLoop.RegisterPrefab("Project/Thief/Prefabs/StaffRoll/StaffRollLabel", null, go => {
			Set(go.GetComponent<csStaffRollLabel>(), "_titleShadowLabels", Enumerable.Range(0, 8).Select(i => Child<UILabel>(go.transform, "TitleShadow" + i)).ToArray());
			Set(go.GetComponent<csStaffRollLabel>(), "_labelShadows", Enumerable.Range(0, 8).Select(i => Child<UILabel>(go.transform, "LabelShadow" + i)).ToArray());
		});
	}

	static void Scene(string name, Type root, string pageFolder = null, string pageFile = null, Type extra = null, Action<GameObject> parts = null)
	{
		EngineLoop.RegisterPrefab("Scenes/" + name, root, go => {
			if (extra != null) go.AddComponent(extra);
			if (pageFile != null) Page((csSceneBase)go.GetComponent(root), pageFolder, pageFile);
			if (parts != null) parts(go);
		});
		EngineLoop.RegisterScene(name, () => {
			GameObject ui = new GameObject("UI Root");
			ui.tag = "MainRoot";
			ui.AddComponent<UIRoot>();
			GameObject camera = new GameObject("Camera");
			camera.tag = "MainCamera";
			camera.transform.parent = ui.transform;
			camera.AddComponent<Camera>();
			camera.AddComponent<UICamera>();
			Object.Instantiate(Resources.Load("Scenes/" + name)).name = name;
		});
	}

	// The detect statements' slots (three), each a button that selects it, and commits it when selected.
	static void DetectSpeeches(GameObject go)
	{
		csStoryResultSpeechesSubList list = go.GetComponentInChildren<csStoryResultSpeechesSubList>();
		Set(list, "_speechItems", Enumerable.Range(1, 3).Select(i => {
			csStoryResultSpeechesSubListItem item = Part<csStoryResultSpeechesSubListItem>(list.transform, "Speech" + i);
			item.gameObject.AddComponent<UIButton>().onClick.Add(new EventDelegate(item, "OnSelectSpeech"));
			return item;
		}).ToArray());
	}

	// The title's top page: its tap-to-start button's target, and the banner's two textures shown by turns.
	static void TopPage(GameObject go)
	{
		Field<UIButton>(go, "_buttonTapToStart").onClick.Add(new EventDelegate(go.GetComponent<csTopProjectTopPage>(), "OnTapToStart"));
		Transform banner = go.transform.Find("_banner");
		Set(banner.GetComponent<csBannerManager>(), "_texs", new[] { Child<UITexture>(banner, "Banner01"), Child<UITexture>(banner, "Banner02") });
	}

	// A button of a prefab, off until the code turns it on, calling method on target.
	static void Button(GameObject go, MonoBehaviour target, string method)
	{
		go.SetActive(false);
		go.AddComponent<UIButton>().onClick.Add(new EventDelegate(target, method));
	}

	// The help questions' own panel, which the question list hides and shows.
	static UIPanel QuestionPanel(GameObject go)
	{
		UIPanel panel = go.AddComponent<UIPanel>();
		Set(go.GetComponent<csHelpQuestion>(), "_questionPanel", panel);
		Object.DestroyImmediate(go.transform.Find("_questionPanel").gameObject);
		return panel;
	}

	// An option popup on its panel; the story that opens one sets its story.
	static void OptionPopup(GameObject go)
	{
		go.AddComponent<UIPanel>();
		Set(go.GetComponent<csMutableOptionPopup>(), "_story", null);
		Object.DestroyImmediate(go.transform.Find("_story").gameObject);
	}

	// The story scene's parts that its asset holds: the doubt question with its two answer labels, its clips and
	// its answer's effect.
	static void StoryParts(GameObject go)
	{
		csSelectThiefDoubt doubt = go.GetComponentInChildren<csSelectThiefDoubt>();
		Set(doubt, "_labelSelects", new[] { Child<UILabel>(doubt.transform, "LabelSelect01"), Child<UILabel>(doubt.transform, "LabelSelect02") });
		Clip(doubt, "_showAnimation", "DoubtSelectShow", 0.5f, "finishedShowAnimation");
		Clip(doubt, "_showAnimation", "DoubtSelectCorrect", 0.5f, "finishedHideAnimation");
		Clip(doubt, "_showAnimation", "DoubtSelectInCorrect", 0.5f, "finishedHideAnimation");
		Set(doubt, "_prefabEffect", Resources.Load("Project/Thief/Prefabs/Story/SelectThiefDoubtSemiResult"));
		// not in the asset: the page's parts are the page's (csStory.Awake takes them, its menu too), the reload and
		// the money title's page are loaded when needed
		foreach (string field in new[] { "_userStatusView", "_optionMenu", "_reloadStory", "_moneyReload", "_downloadManager" })
			Unset(go.GetComponent<csStory>(), field);
		// the touches on the story go to the story as its messages (the checker is the story's, not the choices')
		csStoryTouchChecker touch = go.GetComponentInChildren<csStoryTouchChecker>();
		touch.transform.parent = go.transform;
		Object.DestroyImmediate(touch.transform.Find("_storyDraw").gameObject);
		Set(touch, "_storyDraw", Field<csStoryDraw>(go, "_draw"));
		Set(touch, "_noticeTarget", go);
		Set(touch, "_messageUpdateToStory", "OnUpdateToStory");
		Set(touch, "_messageDoubts", "OnDoubt");
		DrawParts(Field<csStoryDraw>(go, "_draw"));
		// the choice of two: its answers' labels and buttons, and its clips' events
		csSelectThiefNormal select = go.GetComponentInChildren<csSelectThiefNormal>();
		Set(select, "_labelSelects", new[] { Child<UILabel>(select.transform, "LabelSelect01"), Child<UILabel>(select.transform, "LabelSelect02") });
		Set(select, "_boxBtns", new[] { SelectButton(select, "Select01", "OnSelect01"), SelectButton(select, "Select02", "OnSelect02") });
		Clip(select, "_showAnimation", "DoubtSelectShow", 0.5f, "finishedShowAnimation");
		Clip(select, "_showAnimation", "DoubtSelectCorrect", 0.5f, "finishedHideAnimation");
		Clip(select, "_showAnimation", "DoubtSelectInCorrect", 0.5f, "finishedHideAnimation");
		foreach (string choice in new[] { "_moneyDoubt", "_moneyNormal", "_moneyRoute", "_thiefDoubt", "_thiefSelect" })
			Field<csSelectObj>(go, "_selectObj").transform.Find(choice).gameObject.SetActive(false);	// until one is shown
		// the blur's material, and the checker of the screen's size and orientation that the bubbles read
		Field<SelectiveBlurEffect>(go, "_blurEf").postProcessMaterial = new Material(Shader.Find("Default"));
		Child<csOrientChekcer>(go.transform, "OrientChecker");
		BackRefs(go);
	}

	// A story draw's layers, each named for the row column it draws, its message frames and its views (those of the
	// story and of the tutorial).
	static void DrawParts(csStoryDraw draw)
	{
		Set(draw, "_spriteBGs", Parts<csStoryBGImg>(draw, "bg", 2));
		Set(draw, "_spriteEFBGs", Parts<csStoryBGImg>(draw, "ef_bg", 2));
		Set(draw, "_talkChar", Parts<csTalkChar>(draw, "img", 7));
		Set(draw, "_spriteEFCGs", Parts<csStoryBGImg>(draw, "ef_cg", 4));
		Set(draw, "_spriteFrontEFs", Parts<csStoryBGImg>(draw, "ef_f", 3));
		Set(draw, "_spriteBtns", Parts<csStoryBtnImg>(draw, "btn", 1));
		Field<csTalkChar>(draw.gameObject, "_heroine").DBColumnName = "heroine";
		// each layer's textures have their own material (its shader takes the layer's blur by depth)
		foreach (csStoryViewObjBase layer in draw.GetComponentsInChildren<csStoryViewObjBase>(true))
			foreach (UITexture tex in layer.GetComponentsInChildren<UITexture>(true))
				tex.material = new Material(Shader.Find("Default"));
		Set(draw, "_messageFrame", Enumerable.Range(1, 3).Select(i => MessageFrame(draw.transform, "MessageFrame" + i)).ToArray());
		foreach (SsSprite sprite in draw.GetComponentsInChildren<SsSprite>(true))
			sprite.gameObject.AddComponent<UIUnityRenderer>();
		TypeOn(draw, "_typeofOldMessage", "_labelOldMessage");
		Set(draw, "_objAnimViews", Enumerable.Range(0, 4).Select(i => new GameObject("View" + (csStory.ViewType)i)).ToArray());
		foreach (GameObject view in (GameObject[])draw.GetType().GetField("_objAnimViews", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(draw))
			view.transform.parent = draw.transform;
	}

	// The story's page: the story sets itself on it; the thief's has no money menu. Its menu is the thief's, on its
	// panel, with its "Menu" clip (opening starts at the clip's start and finishes at its end; closing plays it back),
	// hidden while closed: the page's menu button shows it and opens it, and it hides once closed.
	static void StoryPage(GameObject go)
	{
		go.AddComponent<UIPanel>();	// the status view's panel (csStoryUserStatusView.Start takes it; Show/HideStatusView fade it)
		BackRefs(go);
		foreach (string field in new[] { "_story", "_optionMenu", "_optionMoneyMenu" })
			Unset(go.GetComponent<csStoryUserStatusView>(), field);
		csStoryMenuThief menu = Child<csStoryMenuThief>(go.transform, "_optionMenu");
		Set(go.GetComponent<csStoryUserStatusView>(), "_optionMenu", menu);
		Set(menu, "_panel", Child<UIPanel>(menu.transform, "_panel"));
		Clip(menu, "_aniOpen", "Menu", 0.5f);
		menu.animation.GetClip("Menu").events = new[] { new AnimationEvent { functionName = "evAniOpenStart", time = 0f }, new AnimationEvent { functionName = "evAniOpenFinish", time = 0.5f } };
		menu.gameObject.SetActive(false);
		UIPlayAnimation button = Child<UIPlayAnimation>(go.transform, "BtnMenu");
		button.target = menu.animation;
		button.clipName = "Menu";
		button.ifDisabledOnPlay = AnimationOrTween.EnableCondition.EnableThenPlay;
		button.disableWhenFinished = AnimationOrTween.DisableCondition.DisableAfterReverse;
		button.gameObject.AddComponent<UIButton>().onClick.Add(new EventDelegate(menu, "OnOpenClose"));
	}

	// The money build's story page: no thief's progress bar, and its story menu (set on the story by the page), whose
	// open clip tells its start and its end.
	static void MoneyStoryPage(GameObject go)
	{
		Unset(go.GetComponent<csStoryUserStatusView>(), "_progressBar");
		csStoryMenuMoney menu = Part<csStoryMenuMoney>(go.transform, "_optionMoneyMenu");
		Unset(menu, "_story");
		Clip(menu, "_aniOpen", "Menu", 0.5f, "evAniOpenStart", "evAniOpenFinish");
		Set(go.GetComponent<csStoryUserStatusView>(), "_optionMoneyMenu", menu);
	}

	// The parts of a prefab that refer back to a part above them, as the asset holds them (the builder gave each
	// a child of its own).
	static void BackRefs(GameObject prefab)
	{
		foreach (Component part in prefab.GetComponentsInChildren<Component>(true))
			for (Type t = part.GetType(); t.Assembly == typeof(csStory).Assembly; t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					Component held = f.GetValue(part) as Component;
					Component above = held == null || held.transform.parent != part.transform ? null : part.GetComponentInParent(f.FieldType);
					if (above == null) continue;
					f.SetValue(part, above);
					Object.DestroyImmediate(held.gameObject);
				}
	}

	// The parts of a prefab that its asset holds as a part of their own (filled as the builder fills a prefab named for
	// their class), under parent.
	static T Part<T>(Transform parent, string name) where T : Component
	{
		GameObject go = (GameObject)Object.Instantiate(Resources.Load("Parts/" + typeof(T).Name));
		go.name = name;
		go.transform.parent = parent;
		return go.GetComponent<T>();
	}

	// Layers of a view, each named for the row column it draws (column + 1, 2, ...).
	static T[] Parts<T>(Component parent, string column, int count) where T : csStoryViewObjBase
	{
		return Enumerable.Range(1, count).Select(i => { T part = Part<T>(parent.transform, column + i); part.DBColumnName = column + i; return part; }).ToArray();
	}

	// A message frame: its labels, each typed by the type effect on it, in its bubble, whose look its sprite fixer
	// fits to them.
	static csStoryMessageFrame MessageFrame(Transform parent, string name)
	{
		csStoryMessageFrame frame = Part<csStoryMessageFrame>(parent, name);
		Transform bubble = frame.transform.Find("_follow");
		csUIVerticalLabelSpriteFixer fixer = Field<csUIVerticalLabelSpriteFixer>(frame.gameObject, "_spriteFixer");
		string[,] labels = { { "_labelMessage", "_typeEffect", "_labelNormal" }, { "_labelMessage01", "_typeEffect01", "_labelTwin01" },
			{ "_labelMessage02", "_typeEffect02", "_labelTwin02" }, { "_labelHorizonMessage", "_typeEffectHorizon", "_labelHorizonNormal" } };
		for (int i = 0; i < labels.GetLength(0); i++) {
			TypeOn(frame, labels[i, 1], labels[i, 0]);
			Transform label = frame.transform.Find(labels[i, 0]);
			label.parent = bubble;
			Point(fixer, labels[i, 2], label.gameObject);
		}
		Point(fixer, "_followTarget", bubble.gameObject);
		Field<UISprite>(fixer.gameObject, "_spriteBouble").gameObject.AddComponent<csColorUpdater>();
		Field<UITexture>(fixer.gameObject, "_texBouble").gameObject.AddComponent<csColorUpdater>();
		return frame;
	}

	// A field of a part that refers to a component of another part (the builder's child for it goes).
	static void Point(Component part, string field, GameObject target)
	{
		Type t = part.GetType();
		while (t.GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic) == null) t = t.BaseType;
		Object.DestroyImmediate(part.transform.Find(field).gameObject);
		Set(part, field, target.GetComponent(t.GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).FieldType));
	}

	// An answer's button on a choice.
	static BoxCollider SelectButton(Component select, string name, string method)
	{
		BoxCollider box = Child<BoxCollider>(select.transform, name);
		box.gameObject.AddComponent<UIButton>().onClick.Add(new EventDelegate((MonoBehaviour)select, method));
		return box;
	}

	// A type effect on the object of the label it types into.
	static void TypeOn(Component part, string effect, string label)
	{
		Object.DestroyImmediate(part.transform.Find(effect).gameObject);
		Set(part, effect, part.transform.Find(label).gameObject.AddComponent<TypeEffect>());
	}

	// A part that the asset does not hold (the builder's child for the field goes).
	static void Unset(Component part, string field)
	{
		Object.DestroyImmediate(part.transform.Find(field).gameObject);
		Set(part, field, null);
	}


	// The part that a prefab's field holds (the child object named after the field).
	static T Field<T>(GameObject prefab, string name) where T : Component
	{
		return prefab.transform.Find(name).GetComponent<T>();
	}

	// A new part of a prefab under parent.
	static T Child<T>(Transform parent, string name) where T : Component
	{
		GameObject go = new GameObject(name);
		go.transform.parent = parent;
		return go.AddComponent<T>();
	}

	// A serialized field that the asset fills.
	static void Set(object part, string field, object value)
	{
		Type t = part.GetType();
		while (t.GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic) == null) t = t.BaseType;	// a base class's own field
		t.GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(part, value);
	}

	// An animation clip that a part's asset holds, on the part's own object (so that its events reach the part):
	// its length, and its events spread evenly up to its end.
	static void Clip(Component part, string field, string name, float length, params string[] events)
	{
		Animation anim = part.GetComponent<Animation>() ?? part.gameObject.AddComponent<Animation>();
		Set(part, field, anim);
		AnimationClip clip = new AnimationClip { length = length };
		for (int i = 0; i < events.Length; i++)
			clip.AddEvent(new AnimationEvent { functionName = events[i], time = length * (i + 1) / events.Length });
		anim.AddClip(clip, name);
	}

	// A scene part's serialized page folder and page prefab.
	static void Page(csSceneBase part, string folder, string file)
	{
		typeof(csSceneBase).GetField("_pageFolder", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(part, folder);
		typeof(csSceneBase).GetField("_pageFileName", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(part, file);
	}
}
