/*
 * A doubt status part with no behaviour of its own beyond csStoryUserStatusPartsBase.
 */
using UnityEngine;

public class csStoryDoubtGlass : csStoryUserStatusPartsBase {

}
