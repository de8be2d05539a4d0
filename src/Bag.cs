/*
 * Drives the inventory UI: a row of bag slot buttons and a row of worn-equipment buttons, both
 * drawn from the static lists in BagData. AddBagEquip copies the catalogue entry for an id into a
 * new Equip placed in the lowest free slot. Clicking a slot selects at most one slot across both
 * rows and shows the take-on or take-off button. TakeOn and TakeOff add a copy to the other row
 * first and only then clear and remove the old entry. Each Equip's position indexes the matching
 * button array, so it must stay below that array's length.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Bag : MonoBehaviour
{
    // 背包动画
    private Animator bag_animator;
    // 背包面板
    public GameObject bg_canvas;
    // 背包装备栏按钮
    public Button[] bagEquips;
    // 身上装备栏按钮
    public Button[] bodyEquips;
    // 卸下装备的按钮
    public Button takeOffButton;
    // 穿戴装备的按钮
    public Button takeOnButton;
    // 装备介绍
    public Text EquipNameText;
    public Text EquipDescribeText;
    // 获得新装备的提示图片
    public Image GetEquipImage;
    // 所有装备
    private AllEquips mAllEquips;
    //装备背景图片
    private Sprite defaultSprite;
    // 装备栏按钮被选中的图片
    private Sprite chosed;
    // 装备栏按钮没被选中的图片
    private Sprite none;
    // 装备栏中被选中的装备
    private Equip choseBagEquip;
    // 身上被选中的装备
    private Equip choseBodyEquip;

    /// <summary>
    /// Index of the selected bag slot, or -1 for none. After a click handler returns, bagPosition
    /// and bodyPosition are not both 0 or above.
    /// </summary>
    private int bagPosition = -1;
    private int bodyPosition = -1;
    /// <summary>
    /// Loads the three UI sprites and builds the catalogue before InitBag, because AddBagEquip,
    /// AddBodyEquip and GetSprite read mAllEquips.
    /// </summary>
    private void Start()
    {
        bag_animator=GetComponent<Animator>();
        bg_canvas.SetActive(false);
        takeOffButton.gameObject.SetActive(false);
        takeOnButton.gameObject.SetActive(false);
        defaultSprite = Resources.Load<Sprite>("equip_default");
        chosed = Resources.Load<Sprite>("bag_button1");
        none = Resources.Load<Sprite>("bag_button");
        mAllEquips = new AllEquips();
        InitBag();
    }

    void Update()
    {

    }

    // 打开背包的动画
    public void BagAnimation(int type)
    {
        // Values other than 1 and 0 do nothing. The canvas is shown or hidden at the same moment
        // the animation starts.
        if (type == 1)
        {
            bag_animator.Play("BagInAnimation");
            bg_canvas.SetActive(true);
        }
        if (type == 0)
        {
            bag_animator.Play("BagOutAnimation");
            bg_canvas.SetActive(false);
        }
    }

    // 背包加载之前的装备
    public void InitBag()
    {
        // 先加载背包里的装备
        for (int i = 0; i < BagData.bagEquips.Count; i++)
        {
            Equip item = BagData.bagEquips[i];
            // Only slots holding an entry get an icon; other slots keep their current sprite.
            // GetComponentInParent checks the found child first, so the icon goes to the child
            // named Image when that child has an Image.
            if (item != null)
            {
                // 显示图片
                bagEquips[item.position].transform.Find("Image").GetComponentInParent<Image>().sprite = item.sprite;
            }
        }
        // 再加载身上的装备
        for (int i = 0; i < BagData.bodyEquips.Count; i++)
        {
            Equip item = BagData.bodyEquips[i];
            // 显示图片
            if (item != null)
            {
                bodyEquips[item.position].transform.Find("Image").GetComponentInParent<Image>().sprite = item.sprite;
            }
        }
    }
    // 设置获得的提示隐藏
    private void SetGetEquipImageHide()
    {
        GetEquipImage.gameObject.SetActive(false);
    }

    // 添加背包装备
    public bool AddBagEquip(int id)
    {
        // 获得新装备提示图片变更为装备图片
        GetEquipImage.sprite = GetSprite(id);
        // 显示图片
        GetEquipImage.gameObject.SetActive(true);
        // 两秒钟后隐藏
        Invoke("SetGetEquipImageHide", 2);
        // 添加到背包里
        // 背包装备栏的位置

        int nextPosition = GetBagPositon();
        // The popup above is set and shown before this check, so it appears for two seconds even
        // when the bag is full and false is returned.
        if(nextPosition<0)
        {
            return false;
        }
        // 创建了一个新装备
        Equip equip = new Equip();
        // Fields are copied into a new Equip, so changes to the copy do not reach the catalogue.
        // The id must be 0 to 19 or this lookup throws.
        equip.id = mAllEquips.allEquips[id].id;
        equip.name = mAllEquips.allEquips[id].name;
        equip.describe = mAllEquips.allEquips[id].describe;
        // This copied position is overwritten by nextPosition just below, so only the free slot
        // found above counts.
        equip.position = mAllEquips.allEquips[id].position;
        equip.state = 0;
         equip.sprite=mAllEquips.allEquips[id].sprite;
        // 放在背包的position
        equip.position = nextPosition;
        // 添加到数据库
        BagData.AddBagEquip(equip);

        // 背包加载装备
        for (int i = 0; i < BagData.bagEquips.Count; i++)
        {
            // Redraws every bag icon, not only the new one.
            Equip item = BagData.bagEquips[i];
            if (item != null)
            {
                // 显示图片
                bagEquips[item.position].transform.Find("Image").GetComponentInParent<Image>().sprite = item.sprite;
            }
        }
        return true;
    }
    // 添加身上的装备
    public bool AddBodyEquip(int id)
    {
        
        // 身上装备栏的位置
        int nextPosition = GetBodyPositon();
        // Returns false with nothing changed when every body slot is taken. Unlike AddBagEquip, no
        // popup is shown.
        if(nextPosition<0)
        {
            return false;
        }
        // 获得新的装备
        Equip equip = new Equip();
        equip.id = mAllEquips.allEquips[id].id;
        equip.name = mAllEquips.allEquips[id].name;
        equip.describe = mAllEquips.allEquips[id].describe;
        equip.position = mAllEquips.allEquips[id].position;
        // State 1 marks the copy as worn; bag copies get 0.
        equip.state = 1;
        equip.sprite = mAllEquips.allEquips[id].sprite;
        // 放在背包的position
        equip.position = nextPosition;
        // 添加到数据库
        BagData.AddBodyEquip(equip);
        // 加载身上装备
        for (int i = 0; i < BagData.bodyEquips.Count; i++)
        {
            Equip item = BagData.bodyEquips[i];
            if (item != null)
            {
                // 显示图片
                bodyEquips[item.position].transform.Find("Image").GetComponentInParent<Image>().sprite = item.sprite;
            } 
            
        }
        return true;
    }

    // 获取背包下一个装备栏的位置
    public int GetBagPositon()
    {
        // Returns the lowest slot index not used by any bag entry. For example, with 4 buttons and
        // entries at positions 0 and 2, slot 1 is returned. When all slots are taken it returns
        // -1. Entries are read without a null check, so the list must not hold null.
        for (int i = 0; i < bagEquips.Length; i++)
        {
            bool flag = false;
            for (int k = 0; k < BagData.bagEquips.Count; k++)
            {
                if (BagData.bagEquips[k].position == i)
                {
                    flag = true;
                }
            }
            if (flag == false)
            {
                return i;
            }
        }
        return -1;
    }

    // 获取身上下一个装备栏的位置
    public int GetBodyPositon()
    {
        // Same search as GetBagPositon, over the body row and BagData.bodyEquips.
        for (int i = 0; i < bodyEquips.Length; i++)
        {
            bool flag = false;
            for (int k = 0; k < BagData.bodyEquips.Count; k++)
            {
                if (BagData.bodyEquips[k].position == i)
                {
                    flag = true;
                }
            }
            if (flag == false)
            {
                return i;
            }
        }
        return -1;
    }

    
    private void SetEquipText(string equip_name, string equip_describe)
    {
        EquipNameText.text = equip_name;
        EquipDescribeText.text = equip_describe;
    }
    // 穿戴装备
    public void TakeOn()
    {
        // Does nothing while no bag equip is selected.
        if (choseBagEquip == null)
        {       
            return;
        }
            // The body copy is added first. If the body row is full, this returns with the bag
            // entry, its slot and the selection unchanged.
            if( AddBodyEquip(choseBagEquip.id)==false)
            {
                return;
            }
            // 将装备栏中的装备栏颜色取消
            Transform item = bagEquips[choseBagEquip.position].transform;
            item.GetComponent<Image>().sprite = none;
            // Cleared so that the next click on this slot selects it instead of toggling it off.
            bagPosition = -1;
            // 将装备栏中的装备图标取消
            item.Find("Image").GetComponentInParent<Image>().sprite = defaultSprite;
            // 将背包中被穿戴的数据删除
            BagData.bagEquips.Remove(choseBagEquip);
            // 穿戴按钮隐藏
            if (BagData.bagEquips.Count == 0)
            {
                // The button stays visible while other bag entries remain. Because choseBagEquip
                // is cleared below, TakeOn returns at once until a slot is clicked again.
                takeOnButton.gameObject.SetActive(false);
            }
            choseBagEquip = null;
            SetEquipText("", "");     
    }
    // 卸下装备
    public void TakeOff()
    {
         if (choseBodyEquip == null)
        {      
            return;
        }
        // Mirrors TakeOn, but the bag copy is added through AddBagEquip, which also shows the
        // gained-item popup.
        if(AddBagEquip(choseBodyEquip.id)==false)
        {
            return;
        }
            // 将装备栏中的装备栏颜色取消
            Transform item = bodyEquips[choseBodyEquip.position].transform;
            item.GetComponent<Image>().sprite = none;
            bodyPosition = -1;
            // 将装备栏中的装备图标取消
            item.Find("Image").GetComponentInParent<Image>().sprite = defaultSprite;
            BagData.bodyEquips.Remove(choseBodyEquip);
            if (BagData.bodyEquips.Count == 0)
            {
                takeOffButton.gameObject.SetActive(false);
            }
            choseBodyEquip = null;
            SetEquipText("", "");
        
    }
    // 点击背包中的装备栏
    public void ClickbBagEquip(int position)
    {
        // The take-off button and texts are cleared on every bag click, because the selection
        // moves to the bag row.
        takeOffButton.gameObject.SetActive(false);
        SetEquipText("", "");
        // 没被选中时，被选中的图片变化
        if (bagEquips[position] != null)
        {
            for (int i = 0; i < bagEquips.Length; i++)
            {
                if (bagEquips[i] != null)
                {
                    if (i == position)
                    {
                        // A repeat click on the selected slot draws it unselected, a new click
                        // draws it selected, and every other slot in the row is drawn unselected.
                        if (bagPosition == position)
                        {
                            bagEquips[i].GetComponent<Image>().sprite = none;
                        }
                        else
                        {
                            bagEquips[i].GetComponent<Image>().sprite = chosed;
                        }
                    }
                    else
                    {
                        bagEquips[i].GetComponent<Image>().sprite = none;
                    }
                }
            }
        }
        // 背包装备栏再次被点击时，装备栏的装备图片变回未被选中的样式
        // 并取消装备栏的选中样式
        if (bagPosition == position)
        {
            // A second click on the same slot clears the selection and hides the take-on button.
            bagPosition = -1;
            choseBagEquip = null;
            takeOnButton.gameObject.SetActive(false);
            SetEquipText("", "");
        }
        else
        {
            bagPosition = position;
            // 只能选择一个装备栏
            if (bodyPosition >= 0)
            {
                // Clears the body row's highlight and index so that only one slot is selected
                // across both rows.
                bodyPosition = -1;
                for (int i = 0; i < bodyEquips.Length; i++)
                {
                    if (bodyEquips[i] != null)
                    {
                        bodyEquips[i].GetComponent<Image>().sprite = none;
                    }
                }
            }
            for (int i = 0; i < BagData.bagEquips.Count; i++)
            {
                Equip item = BagData.bagEquips[i];
                // 出现穿戴按钮
                if (item.position == position)
                {
                    // The entry whose position equals the clicked slot becomes the selection.
                    // Entries visited before it hide the button and clear the selection, so with a
                    // non-empty list an empty slot leaves nothing selected.
                    choseBagEquip = item;
                    takeOnButton.gameObject.SetActive(true);
                    SetEquipText(choseBagEquip.name, choseBagEquip.describe);
                    return;
                }
                else
                {
                    takeOnButton.gameObject.SetActive(false);
                    choseBagEquip = null;
                }
            }
        }
    }
    // 点击身上的装备栏
    public void ClickbBodyEquip(int position)
    {
        // Mirrors ClickbBagEquip for the body row, using the take-off button and clearing the bag
        // row's selection.
        takeOnButton.gameObject.SetActive(false);
        SetEquipText("", "");
        // 没被选中时，被选中的图片变化
        if (bodyEquips[position] != null)
        {
            for (int i = 0; i < bodyEquips.Length; i++)
            {
                if (bodyEquips[i] != null)
                {
                    if (i == position)
                    {
                        if (bodyPosition == position)
                        {
                            bodyEquips[i].GetComponent<Image>().sprite = none;
                        }
                        else
                        {
                            bodyEquips[i].GetComponent<Image>().sprite = chosed;
                        }
                    }
                    else
                    {
                        bodyEquips[i].GetComponent<Image>().sprite = none;
                    }
                }
            }
        }

        // 身上装备栏再次被点击时，装备栏的装备图片变回未被选中的样式
        // 并取消装备栏的选中样式
        if (bodyPosition == position)
        {
            bodyPosition = -1;
            choseBodyEquip = null;
            takeOffButton.gameObject.SetActive(false);
            SetEquipText("", "");
        }
        else
        {
            bodyPosition = position;
            // 只能选择一个装备栏
            if (bagPosition >= 0)
            {
                bagPosition = -1;
                for (int i = 0; i < bagEquips.Length; i++)
                {
                    if (bagEquips[i] != null)
                    {
                        bagEquips[i].GetComponent<Image>().sprite = none;
                    }
                }
            }
            for (int i = 0; i < BagData.bodyEquips.Count; i++)
            {
                Equip item = BagData.bodyEquips[i];
                // 出现卸下按钮
                if (item.position == position)
                {
                    choseBodyEquip = item;
                    takeOffButton.gameObject.SetActive(true);
                    SetEquipText(choseBodyEquip.name, choseBodyEquip.describe);
                    return;
                }
                else
                {
                    takeOffButton.gameObject.SetActive(false);
                    choseBodyEquip = null;
                }
            }

        }
    }
    // 获得装备的图片
    private Sprite GetSprite(int id)
    {
        // Ids 0 to 3 have their own case; any other id takes its sprite from the catalogue.
        Sprite sprite = null;
        // These four names match the ones AllEquips uses, so the result equals the catalogue
        // sprite. The default branch throws for an id outside 0 to 19.
        switch (id)
        {
            case 0:
                sprite = Resources.Load<Sprite>("equip_pen");
             
                break;
            case 1:
                sprite = Resources.Load<Sprite>("equip_pickaxe");
              
                break;
            case 2:
                sprite = Resources.Load<Sprite>("equip_fly_shoes");
               
                break;
            case 3:
                sprite = Resources.Load<Sprite>("equip_energy_sword");
                break;
            default:
                sprite = mAllEquips.allEquips[id].sprite;
                break;
        }
        return sprite;
    }
}
