// Stand-in for SpriteStudio's SsPart, one part of a playing SsSprite.
// Written for this project from its callers in src: it keeps the alpha forced on it; nothing is drawn.
public class SsPart
{
	float _forcedAlpha = 1f;

	public void ForceAlpha(float alpha) {
		_forcedAlpha = alpha;
	}
}
