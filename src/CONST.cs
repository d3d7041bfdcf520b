/// <summary>
/// 상수
/// </summary>
internal static class CONST
{
    // ====== 상수 정의 ============
    public const string DEFAULT_PROFILE_URL = "http://img.kakao.co.kr/images/v2/talk/a_kakaotalk_5757.png?1349160750";

    /// <summary>
    /// These byte limits size fixed UI and effect arrays; each must stay within 0 to 255.
    /// </summary>
    public const byte MAX_SOUND_EFFECT = 55;            // 사운드 이펙트 배열 크기
    public const byte MAX_BOTTOM_BTN = 10;              // 장착 페이지 하단 버튼 사이즈
    public const byte MAX_NUMBER_TEX = 11;              // 스킬 변수 배열 크기
    public const byte MAX_MAIN_BTN = 10;                // 공용 버튼 배열 크기 (메인 페이지)
    public const byte MAX_VIEW_BTN = 5;                 // 공용 버튼 배열 크기 (뷰 페이지)
    public const byte MAX_EASY_CARD = 5;                // 쉬운 전투의 카드홀드 사이즈
    public const byte MAX_HARD_CARD = 5;                // 어려운 전투의 카드홀드 사이즈
    public const byte MAX_COUNTER = 10;                 // 콤보카운터 배열 사이즈
    public const byte MAX_COMP_BUTTON = 4;              // 합성 기능 버튼 배열 크기
    public const byte MAX_COMP_CARD = 12;               // 합성하기 계산포블록 배열 크기
    public const byte MAX_COMP_CARD_POS = 5;            // 합성하기 계산크기를 표시할 크기
    public const byte MAX_COMP_DEF_MSG = 3;             // 대기 메시지 배열 크기
    public const byte MAX_COMP_DEF_MSG_BTN = 3;         // 할일이 없을 때 나오는 텍스트
    public const byte MAX_BUY_BUTTON = 6;               // 구매하기 버튼 배열 사이즈
    public const byte MAX_COMP_RES_MSG = 15;            // 합성 결과 텍스트 배열 크기
    public const byte MAX_SCHOOL = 4;                   // 카드 속성 수
    public const byte MAX_DECK = 4;                     // 덱 수
    public const byte MAX_DECK_CARD = 5;                // 덱 페이지의 카드 수
    public const byte MAX_STAGE_IMAGE_PATH = 4;         // 스테이지 이미지 패스 수
    public const byte MAX_EPISODE_STAGE_ID = 7;         // 스테이지 ID 사이즈
    public const byte MAX_COMPOSITION_MATERIAL = 3;     // 합성할 때 부재료 수
    public const byte MAX_DECK_BG = 9;                  // 덱 속성 배경
    public const byte MAX_CARDINFO_TEXT = 11;           // 카드 정보 텍스트
    public const byte MAX_GRADE = 6;                    // 등급, 레벨
    public const byte MAX_BATTLE_BG = 9;                // 전투 배경
    public const byte MAX_BATTLE_RESULT = 12;           // 전투 결과
    public const byte MAX_INVENTORY_TEXT = 8;           // 인벤토리 텍스트 수
    public const byte MAX_SKILL_EFFECT = 13;            // 스킬 발동 이펙트
    public const byte MAX_EVENT_BOSS_MOVE = 14;         // 보스 이동 이벤트
    public const byte MAX_EVENT_BOSS_EFFECT = 7;        // 보스 불타는 이펙트
    public const byte MAX_LEVELUP_PARTICLE = 11;        // 파티클 11개
    public const byte MAX_BATTLELIST = 25;              // 이벤트 배틀 리스트
    public const byte MAX_RANK_LIST = 11;               // 랭킹 페이지 리스트
    public const byte MAX_CHAT_BUFFER = 12;             // 채팅 버퍼
    public const byte MAX_COIN_EFFECT = 11;             // 코인 이펙트
    public const byte MAX_ATTACK01_EFFECT = 20;         // 상대 대쉬 이펙트
    public const byte MAX_AUCTION_BID_INFO = 23;        // 경매장 구매 정보
    public const byte MAX_INVETORY_TEXT = 15;           // 인벤토리 카드 상세보기 텍스트
    public const byte MAX_MAIL_LIST = 25;               // 메일 리스트
    /// <summary>
    /// Shares the value 100 with MAX_USERCARD; changing one does not change the other.
    /// </summary>
    public const int MAX_MYCARD_COUNT = 100;            // 보유 가능 카드 최대/멀티배틀 전용
    public const int MULTI_PIECE_DEFENSE_POINT = 500;   // 멀티배틀 조각을 방어 했을 때 획득 포인트
    public const int MULTI_NORMAL_WIN_POINT = 300;      // 멀티배틀 승리 했을 때 획득 포인트
    public const int MULTI_NORMAL_LOSE_POINT = 50;      // 멀티배틀 패배 했을 때 획득 포인트

    /// <summary>
    /// BATTLE_NORMAL/BATTLE_PIECE and BATTLE_WIN/BATTLE_LOSE are separate code sets, so
    /// BATTLE_PIECE and BATTLE_WIN are both 1.
    /// </summary>
    public const byte BATTLE_NORMAL = 0;                // 일반이벤트 배틀
    public const byte BATTLE_PIECE = 1;                 // 조각전 배틀
    public const byte BATTLE_WIN = 1;                   // 멀티배틀 승리
    public const byte BATTLE_LOSE = 2;                  // 멀티배틀 패배

    public const byte MAX_TUTORIAL_SOUND = 11;          // 튜토리얼 사운드
    /// <summary>
    /// These market codes start at 1, unlike MaketType, where ANDROID is 1 only because None takes
    /// 0.
    /// </summary>
    public const byte MARKET_PLAYSTORE = 1;             // 마켓플릿스기준 구글
    public const byte MARKET_APPSTORE = 2;              // 마켓플릿스기준 아이폰
    
    public const byte MAX_COLLECTION_BOOK = 4;          // 도감 속성 수
    public const byte MAX_COLLECTION_CARD = 9;          // 도감 카드 수

    /// <summary>
    /// Item IDs are doubles; the starts split ranges, e.g. 900001 to 900008 before the next range
    /// at 900009.
    /// </summary>
    public const double GOLDSTARTINDEX = 900001;              // 아이템 ID 기준 900001 부터 카운트 시작
    public const double VITALPOTIONSTARTINDEX = 900009;       // 아이템 ID 기준 900009 부터 카운트 시작
    public const double ENCHANTPOTIONSTARTINDEX = 900014;     // 아이템 ID 기준 900014 부터 카운트 시작
    public const double AUCTIONTICKERSTARTINDEX = 900028;     // 아이템 ID 기준 900028 부터 카운트 시작
    public const double ENCHANTINCREASESTARTINDEX = 900033;   // 아이템 ID 기준 900033 부터 카운트 시작

    /// <summary>
    /// This start lies far below the 900001 item range, so the two ranges cannot overlap.
    /// </summary>
    public const double COLLECTIONBOOK_STARTCOUNT = 100001;   // 아이템 ID 기준 100001 부터 카운트 시작

    public const int CONTINUEGACHACOUNT = 11;                // 연속가챠 맥스 수
    public const int STORE_SORTILEGE_TEXT = 13;              // 상점 메인 위시 배열
    
    // Animation > Scale
    public const byte SIZE_SINGLE = 1;                  // 사이 = 1배율
    public const byte SIZE_DOUBLE = 2;                  // 사이 = 2배율
    public const byte SIZE_TRIPLE = 3;                  // 사이 = 3배율
    public const byte SIZE_QUADRUPLE = 4;               // 사이 = 4배율
    public const byte SIZE_QUINTUPLE = 5;               // 사이 = 5배율
    public const byte SIZE_SEXTUPLE = 6;                // 사이 = 6배율
    public const byte SIZE_SEPTUPLE = 7;                // 사이 = 7배율
    public const byte SIZE_OCTUPLE = 8;                 // 사이 = 8배율
    public const byte SIZE_NONUPLE = 9;                 // 사이 = 9배율
    public const byte SIZE_DECUPLE = 10;                // 사이 = 10배율
    public const byte SIZE_ELEVENFOLD = 11;             // 사이 = 11배율
    public const byte SIZE_TWELVE = 12;                 // 사이 = 12배율

    /// <summary>
    /// A 480 by 800 reference; scaling by the real screen gives 1.5 for a 720-pixel width.
    /// </summary>
    public const float DEF_SCREEN_X = 480f;             // 기준 스크린    
    public const float DEF_SCREEN_Y = 800f;             // 기준 스크린    

    public const int MAX_USERCARD = 100;                // 소지 가능 카드 최대
    public const int MAX_TOUCHES = 5;                   // 멀티터치

    public const int MAX_BANNER_COUNT = 3;              // 스킵 배너 이펙트

    public const int MAX_QUEST_COUNT = 6;               // 이벤트 퀘스트 수
    public const int MAX_FIELD_COUNT = 3;               // 이벤트 필드 수
    public const int MAX_FIELD_EVENT = 3;               // 이벤트 필드 이벤트 수
    public const int MAX_FIELD_TEXT = 3;                // 이벤트 필드 텍스트 수
    public const int MAX_BOSSINFO_TEXT = 4;             // 보상버튼 텍스트 수
    public const int MAX_REWARDCARD_BUTTON = 4;         // 리워드 홀드 최대 수
    public const int MAX_CARDLIST_X = 3;                // 카드선택 X 수
    public const int MAX_CARDLIST_Y = 3;                // 카드선택 Y 수
    public const int MAX_COMP_PROGRESS = 3;             // 합성 프로그래시바 수
    public const int MAX_COMP_TEXT = 14;                // 합성시 텍스트 수
    public const int MAX_FIELDMAP_MOVECOUNT = 5;        // 이동 모션
    public const int MAX_PACKAGE_ITME_COUNT = 3;        // 패키지 아이템 개수
    // ====== 상수 정의 ============

    public const float WWW_TIME_OVER = 10;
    /// <summary>
    /// The search page size of 25 matches MAX_BATTLELIST and MAX_MAIL_LIST but is a separate
    /// constant.
    /// </summary>
    public const byte MAX_PAGE_AUCTION_SEARCH = 25;

    /// <summary>
    /// Message box modes; MSG_OKNO adds a second button to the single-button MSG_OK.
    /// </summary>
    public const byte MSG_OK = 0;
    public const byte MSG_OKNO = 1;

    public const byte MAX_AUCTION_COUNT = 5;

    #region 리턴값 타입
    /// <summary>
    /// Return type codes run from 0 to 4 and are kept as bytes.
    /// </summary>
    public const byte RET_BYTE = 0;                  // Byte형
    public const byte RET_INT = 1;                   // Int형
    public const byte RET_DOUBLE = 2;                // Double형
    public const byte RET_LONG = 3;                  // Long형
    public const byte RET_STRING = 4;                // String형
    #endregion 리턴값 타입

    // ========================================================================= //
    // 스킵 채팅
    // ========================================================================= //
    public const int MAX_CHAT_LIST = 60;                // 스킵 채팅 리스트 최대
    // ========================================================================= //

    // ========================================================================= //
    // AddGP
    // ========================================================================= //
    public const byte MAX_ADDGP_COUNT = 20;                // AddGP 보상 이벤트 총 개수
    /// <summary>
    /// A double, unlike the byte count just above.
    /// </summary>
    public const double MAX_ADDGP = 50;
    // ========================================================================= //
}
