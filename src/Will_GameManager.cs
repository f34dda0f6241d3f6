/*
 * Keeps a single Will_GameManager alive across scene loads: any later copy destroys itself in
 * Awake, and the first copy names itself and stays in Instance.
 */
using UnityEngine;

public class Will_GameManager : MonoBehaviour
{
	public static Will_GameManager Instance;

    public bool isShenHeBao;

	void Awake()
    {
		if (Instance != null && Instance != this)
        {
			Destroy(gameObject);
            return;
        }
		transform.name = "Will_GameManager";
        Instance = this;
        DontDestroyOnLoad(gameObject);  //让这个游戏对象在下一个场景也保持
	}
}
