/// <summary>
/// Kind of story a LOAD_STORY / STORY swap data carries in its init type (cast both ways to byte).
/// The numbers are the ones the callers pass as literals: 1 main story, 5 test story, 6 and 7 the blur
/// tests, 8 side story.
/// </summary>
public enum StoryType : byte
{
	NONE = 0,
	MAINSTORY = 1,
	MAINSTORY_RETRY = 2,
	SUBSTORY = 3,
	REMIND = 4,
	TESTSTORY = 5,
	BlurStory = 6,
	BlurStory2 = 7,
	SIDESTORY = 8,
	SCENARIO = 9,
}
