/// <summary>
/// ストーリー開始前画面 シーンクラス.
/// </summary>
public class csReadyStoryKaitouInvestigation : csFullSCComponentBase
{
    
}
