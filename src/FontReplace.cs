/*
 * Chooses at startup which font the shared OriginalFont is replaced by: ReplacementFont when the
 * device country code matches an enabled flag (EL, RU or VI), otherwise RealFont.
 */
using UnityEngine;

public class FontReplace : MonoBehaviour {

	public bool ReplaceForVietnam =false ;
	public bool ReplaceForRusse  = false;
	public bool ReplaceForGrec  = false;
	public UIFont ReplacementFont ;
	public UIFont OriginalFont ;
	public UIFont RealFont ;
	

	void Awake () {		
		string CountryCode = PluginScript.Instance.getCountryCode() ;		
		if ((ReplaceForGrec && CountryCode=="EL") || (ReplaceForRusse && CountryCode=="RU") || (ReplaceForVietnam && CountryCode=="VI"))		
			OriginalFont.replacement = ReplacementFont;		
		else		
			OriginalFont.replacement = RealFont;		
	}

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
