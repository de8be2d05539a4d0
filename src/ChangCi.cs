using UnityEngine;

public class ChangCi : MonoBehaviour
{
    /// <summary>
    /// 长刺的移动速度
    /// </summary>
    public float Speed;
    /// <summary>
    /// 判断长刺是上升还是下降（上升：true，下降：false）
    /// </summary>
    private bool UpState;
    /// <summary>
    /// 下降高度
    /// </summary>
    public float LowDistace;

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Moves between local y 0 and LowDistace, so LowDistace must be negative. UpState starts
    /// false, so it moves down first. Inside FixedUpdate, Time.deltaTime returns the fixed step.
    /// </summary>
    private void FixedUpdate()
    {
        //上下移动
        float lowY = transform.localPosition.y;
        if (lowY >= 0)
        {
            UpState=false;
        }
        else if(lowY<=LowDistace)
        {
            UpState=true;
        }
        if(UpState)
        {
            transform.Translate(Vector3.up*Speed*Time.deltaTime);
        }
        else
        {
            transform.Translate(Vector3.down*Speed*Time.deltaTime);
        }
    }

}
