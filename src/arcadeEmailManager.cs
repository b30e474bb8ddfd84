/*
 * Holds static arcade player values that stay available across scene loads; the component's own
 * Start does nothing.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class arcadeEmailManager : MonoBehaviour
{
    public static int arcadeNyawa;
    public static string arcadeEmail;
    public static int arcadeTiket;
    public static int arcadeScore;
	
	void Start ()
	{
	    
	}
}
