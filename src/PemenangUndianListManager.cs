/*
 * Fetches a JSON array of winner records from a PHP endpoint under RootManager.mUrl2, stores each
 * field in parallel string lists, and spawns one list item per record. getPemenangUndian shows the
 * loading indicator, clears the old items and lists, and then starts the coroutine. After the
 * request finishes, the coroutine hides the loading indicator and spawns items whether or not the
 * request succeeded.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Boomlagoon.JSON;
using System;

public class PemenangUndianListManager : MonoBehaviour
{
    public GameObject ListParent;
    public GameObject PemenangUndianSingleItem;
    public static PemenangUndianListManager instance;

    /// <summary>
    /// These eight lists are parallel: index i in every list describes the same record, so they
    /// must be filled and cleared together.
    /// </summary>
    public List<string> user_id = new List<string>();
    public List<string> user_fullname = new List<string>();
    public List<string> item_id = new List<string>();
    public List<string> item_name = new List<string>();
    public List<string> created_date = new List<string>();
    public List<string> last_update = new List<string>();
    public List<string> content = new List<string>();
    public List<string> image_url = new List<string>();

    // Use this for initialization

    void Awake()
    {
        instance = this;
    }

    void Start()
    {

    }

    public void getPemenangUndian()
    {
        TransactionManager.instance.openLoading();
        // Old items are destroyed before the lists are cleared so the view and the data reset
        // together. The destroyed children actually disappear at the end of the frame.
        refreshList();
        user_id.Clear();
        user_fullname.Clear();
        item_id.Clear();
        item_name.Clear();
        created_date.Clear();
        last_update.Clear();
        content.Clear();
        image_url.Clear();
        StartCoroutine(get_pemenang_undian());
    }

    IEnumerator get_pemenang_undian()
    {
        string url2 = RootManager.instance.mUrl2 + "get_pemenang_undian.php";

        WWW myWWW = new WWW(url2);
        yield return myWWW;
        // On a network error nothing is parsed and the lists stay empty, so the coroutine only
        // closes the loading indicator and spawns nothing.
        if (myWWW.error == null)
        {
            string result = myWWW.text.ToString();
            JSONArray jArray = JSONArray.Parse(result);
            if (jArray.Length > 0)
            {
                for (int i = 0; i < jArray.Length; i++)
                {
                    // Each element is turned back into text and parsed again as an object so its
                    // fields can be read by key.
                    JSONObject jObject = JSONObject.Parse(jArray[i].ToString());
                    item_name.Add(jObject.GetString("item_name"));
                    item_id.Add(jObject.GetString("item_id"));
                    user_fullname.Add(jObject.GetString("user_fullname"));
                    user_id.Add(jObject.GetString("user_id"));
                    created_date.Add(jObject.GetString("created_date"));
                    last_update.Add(jObject.GetString("last_update"));
                    content.Add(jObject.GetString("content"));
                    string url = jObject.GetString("image_url");
                    // Backslashes are stripped, so an escaped "img\/a.jpg" becomes "img/a.jpg".
                    url = url.Replace("\\", string.Empty);
                    image_url.Add(url);
                }
            }
        }
        // This runs on success and on failure alike, so the loading indicator closes either way
        // and spawning uses whatever the lists hold.
        TransactionManager.instance.closeLoading();
        spawnUndianImage();
    }

    public void spawnUndianImage()
    {
        // The count comes from item_id. The other lists have the same length because each parse
        // pass adds to all of them.
        for (int a = 0; a < item_id.Count; a++)
        {
            GameObject tempObj = Instantiate(PemenangUndianSingleItem, Vector3.zero, Quaternion.identity) as GameObject;
            tempObj.transform.SetParent(ListParent.transform, false);
            // Forces unit local scale regardless of the prefab's own scale.
            tempObj.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
            // Each item gets its index and its record's fields on its obralPemenang component.
            tempObj.GetComponent<obralPemenang>().index = a;
            tempObj.GetComponent<obralPemenang>().item_id = item_id[a];
            tempObj.GetComponent<obralPemenang>().item_name = item_name[a];
            tempObj.GetComponent<obralPemenang>().user_id = user_id[a];
            tempObj.GetComponent<obralPemenang>().user_fullname = user_fullname[a];
            tempObj.GetComponent<obralPemenang>().content = content[a];
            tempObj.GetComponent<obralPemenang>().created_date = created_date[a];
            tempObj.GetComponent<obralPemenang>().last_update = last_update[a];
            tempObj.GetComponent<obralPemenang>().image_url = image_url[a];
        }
    }

    public void refreshList()
    {
        int listCount = ListParent.transform.childCount;
        removeList(listCount);
    }

    public void removeList(int count)
    {
        // Goes from last to first. Destroy is deferred, so every index stays valid during the
        // loop.
        for (int a = count - 1; a >= 0; a--)
        {
            if (ListParent.transform.childCount > 0)
            {
                if (ListParent.transform.GetChild(a))
                {
                    Destroy(ListParent.transform.GetChild(a).gameObject);
                }
            }
        }
    }
}
