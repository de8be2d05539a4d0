/*
 * Scrolls layered background sprites against camera movement and recycles them so a short row of
 * sprites keeps covering the view. Each Update moves every target by the camera's change since the
 * previous frame times its element's speed, eased with Lerp. When a target covers the whole view
 * but one of its edges comes within one unit of the view edge, its neighbour in the targets array
 * is moved to sit against that side. The array is treated as a ring, so the first and last targets
 * are neighbours.
 */
using UnityEngine;

public class BacgroundParallax : MonoBehaviour
{
    public ParallaxElement[] parallaxElements;
    public float smoothing;
    private Camera cam;
    private Vector3 previousCamPos;

    private int updateTime = 0;

    private void Awake()
    {
        // Set in Awake so that Start can already read the camera position.
        cam = Camera.main;
    }

    // Start is called before the first frame update
    void Start()
    {
        previousCamPos = cam.transform.position;
    }

    // Update is called once per frame
    void Update()
    {
        // The first Update only records the camera position, so the first applied delta is
        // measured between two Update calls rather than from Start.
        if (updateTime < 1)
        {
            updateTime += 1;
            previousCamPos = cam.transform.position;
            return;
        }
        // 背景跟随摄像机移动的视差
        // 摄像机横/纵坐标的一半
        float camHalfWidth = cam.aspect * cam.orthographicSize;
        // 遍历所有背景
        for (int i = 0; i < parallaxElements.Length; i++)
        {
            // 取背景的父物体，元素
            ParallaxElement element = parallaxElements[i];
            // 遍历背景的子元素
            for (int j = 0; j < element.targets.Length; j++)
            {
                Transform target = element.targets[j].transform;
                // The delta is previous minus current, so targets shift against the camera. For
                // example, the camera moving +2 in x with horizontalSpeed 0.5 gives xMove -1.
                float xMove = (previousCamPos.x - cam.transform.position.x) * parallaxElements[i].horizontalSpeed;
                float yMove = (previousCamPos.y - cam.transform.position.y) * parallaxElements[i].verticalSpeed;
                float targetX = target.position.x + xMove;
                float targetY = target.position.y + yMove;
                // Lerp covers only the fraction smoothing*deltaTime of this offset, for example 5
                // * 0.02 = 0.1 of it. The remainder is not carried into later frames.
                Vector3 nowTargetPos = new Vector3(targetX,targetY,target.position.z);
                // 将该元素从当前位置线性移动到下一个位置
                target.position = Vector3.Lerp(target.position, nowTargetPos, smoothing * Time.deltaTime);
                // 将左右的子元素移动到该元素左右
                // 子元素横向的距离/2
                float toSideDict = element.targets[j].GetComponent<SpriteRenderer>().size.x * element.times / 2;
                // 相机右边
                float camRight = cam.transform.position.x + camHalfWidth;
                // 当前元素右边
                float targetRight = target.position.x + toSideDict;
                // 相机左边
                float camLeft = cam.transform.position.x - camHalfWidth;
                // 当前元素左边
                float targetLeft = target.position.x - toSideDict;
                // 当前元素右边与相机右边的距离
                float distantRight = targetRight - camRight;
                // 当前元素左边与相机左边的距离
                float distantLeft = camLeft - targetLeft;
                // 判断当前元素是否在相机范围内
                if (targetLeft < camLeft && targetRight > camRight)
                {
                    // 当前元素左边距离相机左边的距离小于1，说明需要补充相机左边的元素
                    if (distantLeft <= 1)
                    {
                        // 前一个元素位置
                        float preX = targetLeft - toSideDict;
                        // Example: a target centred at 10 with half width 10 has its left edge at
                        // 0, so its predecessor is centred at -10. For j == 0 the predecessor is
                        // the last target.
                        if (j == 0)
                        {
                            Vector3 preTargetPos = new Vector3(preX, element.targets[element.targets.Length - 1].transform.position.y, element.targets[element.targets.Length - 1].transform.position.z);
                            element.targets[element.targets.Length - 1].transform.position = preTargetPos;
                        }
                        else
                        {
                            Vector3 preTargetPos = new Vector3(preX, element.targets[j - 1].transform.position.y, element.targets[j - 1].transform.position.z);
                            element.targets[j - 1].transform.position = preTargetPos;
                        }

                    }
                    // 当前元素右边距离相机右边的距离小于1，说明需要补充相机右边的元素
                    else if (distantRight <= 1)
                    {
                        // 后一个元素位置
                        float nextX = targetRight + toSideDict;
                        // Because of the else-if, at most one side is refilled per target per
                        // frame. The last target's successor is the first.
                        if (j == element.targets.Length - 1)
                        {
                            Vector3 nextTargetPos = new Vector3(nextX, element.targets[0].transform.position.y, element.targets[0].transform.position.z);
                            element.targets[0].transform.position = nextTargetPos;
                        }
                        else
                        {
                            Vector3 nextTargetPos = new Vector3(nextX, element.targets[j + 1].transform.position.y, element.targets[j + 1].transform.position.z);
                            element.targets[j + 1].transform.position = nextTargetPos;
                        }
                    }

                }
            }
        }
        // Stored after all targets have moved, so every target this frame used the same camera
        // delta.
        previousCamPos = cam.transform.position;
    }
}

// 背景父物体
[System.Serializable]
public class ParallaxElement
{
    public GameObject[] targets; // 父物体的子对象
    public float horizontalSpeed; // 水平速度
    public float verticalSpeed; // 垂直速度
    /// <summary>
    /// Only scales SpriteRenderer.size.x in the half width used for wrapping. It does not affect
    /// movement.
    /// </summary>
    public float times; // 尺寸变化倍数
}
