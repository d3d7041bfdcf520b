/*
 * Chooses between the SNS share popup and the review popup using two don't-show flags stored in
 * PlayerPrefs. The flag keys are passed through csAssistFunc.EncriptString. A flag counts as off
 * when its key is missing or holds any value other than 1.
 */
using UnityEngine;


public class csShowSNSorReview
{
    const int kFlagOn = 1;


    public static bool showActionPopup(string missionId, bool isSNS)
    {
        string key1 = csAssistFunc.EncriptString("kuserkeythiefsnsdontshow");
        string key2 = csAssistFunc.EncriptString("kuserkeythiefreviewdontshow");
        bool sns_flag = (PlayerPrefs.HasKey(key1) == false || PlayerPrefs.GetInt(key1) != kFlagOn);
        bool review_flag = (PlayerPrefs.HasKey(key2) == false || PlayerPrefs.GetInt(key2) != kFlagOn);
        // When both flags are set, nothing is shown and false is returned. When only one is set,
        // the other popup is shown regardless of isSNS; isSNS decides only when neither is set.
        if (sns_flag == false && review_flag == false)
            return false;


        if (sns_flag == true && review_flag == false)
        {
			// Both callbacks set the same flag, so finishing the action or choosing don't show
			// hides this popup on later calls.
			csShareSnsPopup.show(missionId, evSnsFlagOn, evSnsFlagOn);
        }
        else if (sns_flag == false && review_flag == true)
        {
			csReviewPleasePopup.show(missionId, evReviewFlagOn, evReviewFlagOn);
        }
        else
        {
            if (isSNS == true)
            {
				csShareSnsPopup.show(missionId, evSnsFlagOn, evSnsFlagOn);
            }
            else
            {
				csReviewPleasePopup.show(missionId, evReviewFlagOn, evReviewFlagOn);
            }
        }

        return true;
    }


    static void evSnsFlagOn()
    {
        string key = csAssistFunc.EncriptString("kuserkeythiefsnsdontshow");
        PlayerPrefs.SetInt(key, kFlagOn);
    }

    //----------------------------------
    static void evReviewFlagOn()
    {
        string key = csAssistFunc.EncriptString("kuserkeythiefreviewdontshow");
        PlayerPrefs.SetInt(key, kFlagOn);
    }



}
