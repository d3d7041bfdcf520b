/*
 * On Start, picks one configured file name at random and loads it into the UITexture. When
 * C.IsLoadResource is set it loads directly, otherwise it adds a ResourcesLoadFromLocal component
 * that loads from an asset bundle.
 */
using UnityEngine;
/// <summary>
/// ローカルからテクスチャーを読む込みます。
/// テクスチャはリストからRandomしたものを読みます。
/// </summary>
public class csResourcesLoadFromLocalRandom : MonoBehaviour
{
	[SerializeField] UITexture _texture;
	[SerializeField] string _folder;
	[SerializeField] string[] _fileNames;
	
	void Start()
	{
		if (_fileNames == null) return;
		
		if (_fileNames.Length == 0) return;
		
		if (_texture == null) return;
		
		// Integer Random.Range excludes the upper bound, so index runs from 0 to Length - 1.
		int index = Random.Range(0, _fileNames.Length);
		
		string fileName = _fileNames[index];
		
		if (C.IsLoadResource)
		{
			// No separator is inserted, so _folder must end with one.
			_texture.mainTexture = ResourcesLoadFromLocal.Load(_folder + fileName);
		}
		else
		{
			ResourcesLoadFromLocal rl = gameObject.AddComponent<ResourcesLoadFromLocal>();
			rl.LoadFromAssetbundleSingleImage(ResourcesLoadFromLocal.pathForDocumentsFile(_folder), fileName, _texture);
		}
		
	}
}
