/*
 * Adds nothing; all behavior comes from csStoryResultMoneyAdviceBase.
 */
using UnityEngine;

public class csStoryResultMoneyDobonAdvice : csStoryResultMoneyAdviceBase {
}
