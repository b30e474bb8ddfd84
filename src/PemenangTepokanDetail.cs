/*
 * Fills a detail view with a name, a description and a row of images. The URL string is split on
 * '#', the old image entries under ListParent are destroyed, and then one prefab copy is created
 * per URL and told to load its image.
 */
using UnityEngine;
using UnityEngine.UI;

public class PemenangTepokanDetail : MonoBehaviour
{
    public static PemenangTepokanDetail instance;
    public Text itemNameText;
    public Text descriptionText;
    private Texture itemTexture;

    public GameObject ListParent;
    public GameObject detailPemenangSingleItem;

    void Awake()
    {
        instance = this;
    }

    public void setDetail(string nama, string deskripsi, string urls)
    {
        itemNameText.text = nama;
        descriptionText.text = deskripsi;
        // Example: "a#b" gives two URLs, while an empty string gives one empty entry, so one item
        // is still spawned.
        string[] imageUrls = urls.Split('#');

        refreshList();
        
        for (int i = 0; i < imageUrls.Length; i++)
        {
            spawnImage(imageUrls[i]);
        }
    }

    public void spawnImage(string url)
    {
        GameObject tempObj = Instantiate(detailPemenangSingleItem, Vector3.zero, Quaternion.identity) as GameObject;
        // Passing false keeps the prefab's local layout rather than its world position.
        tempObj.transform.SetParent(ListParent.transform, false);
        tempObj.GetComponent<PemenangDetailSingleImage>().loadImage(url);
    }

    public void refreshList()
    {
        int listCount = ListParent.transform.childCount;
        removeList(listCount);
    }

    public void removeList(int count)
    {
        // Children are walked from last to first. Destroy takes effect only at the end of the
        // frame, so childCount does not change during the loop and each index stays valid.
        for (int a = count - 1; a >= 0; a--)
        {
            if(ListParent.transform.childCount > 0)
            {
                if(ListParent.transform.GetChild(a))
                {
                    Destroy(ListParent.transform.GetChild(a).gameObject);
                }
            }
        }
    }

   
}
