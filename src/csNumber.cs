/*
 * Renders a number from 0 to 99 as one or two digit sprites, each named by a prefix plus a
 * zero-padded two-digit index.
 */
using UnityEngine;


public class csNumber : MonoBehaviour {

	private int _num = 10;
	public int Num{
		set{
			_num = value;
			
			if( _num < 0 ){
				Debug.Log("error _num < 0");
			}else if( _num < 10 ){
				spriteF.gameObject.SetActive(false);
				spriteS.transform.localPosition = Vector3.zero;
				
				string numStr = string.Empty;
				// The sprite index is nMinNumber plus the digit, padded to two characters; e.g.
				// with nMinNumber 0 and Num 7, spriteS gets strDefault+"07".
				int num = nMinNumber+_num;
				if( num < 10 ){
					numStr = "0"+num;
				}else{
					numStr = num.ToString();
				}
				
				spriteS.spriteName = strDefault+numStr;
			}else if( _num >= 10 && _num < 100 ){
				// The two digits sit 22 units on either side of the centre; e.g. Num 42 puts tens
				// digit 4 on spriteF and units digit 2 on spriteS.
				spriteF.transform.localPosition = new Vector3(-22.0f,0.0f,0.0f);
				spriteS.transform.localPosition = new Vector3( 22.0f,0.0f,0.0f);
				spriteF.gameObject.SetActive(true);
				
				string numStr = string.Empty;
				int num = nMinNumber+_num/10;
				if( num < 10 ){
					numStr = "0"+num;
				}else{
					numStr = num.ToString();
				}
				spriteF.spriteName = strDefault+numStr;
				
				num = nMinNumber+_num%10;
				if( num < 10 ){
					numStr = "0"+num;
				}else{
					numStr = num.ToString();
				}
				spriteS.spriteName = strDefault+numStr;
			}else{
				Debug.Log("error _num >= 100");
			}
		}
	}
	
	[SerializeField] private UISprite spriteF;
	[SerializeField] private UISprite spriteS;
	[SerializeField] private string strDefault;
	[SerializeField] private int nMinNumber;
}
