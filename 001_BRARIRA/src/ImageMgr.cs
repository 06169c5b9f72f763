/*
 * Awake builds a name-to-sprite lookup from the inspector sprite array and exposes it through a
 * static instance that survives scene loads. A later instance overwrites the static reference.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class ImageMgr : MonoBehaviour {
    public static ImageMgr instance;

    public Sprite[] imagesSprite;
    public Dictionary<string, Sprite> imageDic = new Dictionary<string, Sprite>();

    void Awake() {
        DontDestroyOnLoad(gameObject);
        instance = this;
        SetInitImageDic();
    }
    void SetInitImageDic() {
        for(int i = 0; i < imagesSprite.Length; i++) {
            // Sprite names must be unique, because Dictionary.Add throws on a repeated key.
            imageDic.Add(imagesSprite[i].name, imagesSprite[i]);
        }
    }

    public Sprite GetSprite(string str) {
        if(imageDic.ContainsKey(str)) 
            return imageDic[str];
        return null;
    }


}
