/*
 * Adds nothing; all behavior comes from csStoryResultMoneyAdviceBase.
 */
using UnityEngine;

public class csStoryResultMoneyGoodNormalAdvice : csStoryResultMoneyAdviceBase {
}
