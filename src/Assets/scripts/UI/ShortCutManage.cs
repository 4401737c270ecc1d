using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class ShortCutManage : MonoBehaviour
{
    public GameObject backGround;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
      
    }
   
    public void ShowShortCutPlane()
    {
        if (FindUIObject.operationControll)
        {
            FindUIObject.operationControll.enabled = false;
        }
        backGround.SetActive(true);
    }
    public void HidePlane()
    {
        if (FindUIObject.operationControll)
        {
            FindUIObject.operationControll.enabled = true;
        }
        backGround.SetActive(false);
    }
}
