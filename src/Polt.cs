using UnityEngine;

/// <summary>
/// Removed once the stored plot passes plotNum, or, when isDouble, once at least bossNum bosses are
/// dead.
/// </summary>
public class Polt : MonoBehaviour
{
    public int plotNum;
    public int bossNum;
    public bool isDouble = false;
    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        if (SaveGame.GetPlot() > plotNum || (isDouble && SaveGame.GetDieBoss()>=bossNum))
        {
            Destroy(this.gameObject);
        }
    }
}
