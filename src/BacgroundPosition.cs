using UnityEngine;

public class BacgroundPosition : MonoBehaviour
{
    /// <summary>
    /// Snaps to the main camera's x and y once, keeping its own depth.
    /// </summary>
    void Start()
    {
        // 初始化地图到摄像机位置
        transform.position = new Vector3(Camera.main.transform.position.x,
            Camera.main.transform.position.y, transform.position.z);
    }

    // Update is called once per frame
    void Update()
    {

    }
}
