using UnityEngine;
using UnityEngine.UI;

public class DataCanvas : MonoBehaviour
{
    public Text gold_text;
    public Text gemstone_text;

    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    /// <summary>
    /// Refreshes the money and gem texts every physics step, so changes show without events.
    /// </summary>
    private void FixedUpdate()
    {
        gold_text.text = Data.money.ToString();
        gemstone_text.text = Data.gemstone.ToString();
    }
}
