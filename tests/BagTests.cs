/*
 * Drives the bag panel through pickups, slot clicks, TakeOn and TakeOff. Each step is checked on
 * the static lists in BagData and Data and on what the slot images and texts show. Panel builds
 * the slots and texts that Bag expects, and Pickup places a trigger carrying an item id for a hero
 * to reach. The tests cover a free slot being filled, items already owned, reselecting a slot to
 * clear it, and a full side refusing an item.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class BagTests : World
{
    /// <summary>
    /// The slot's own Image shows the selection frame (bag_button or bag_button1 in the asserts),
    /// and the child named Image holds the item icon that Icon reads.
    /// </summary>
    static Button Slot(string name)
    {
        GameObject slot = new GameObject(name);
        slot.AddComponent<Image>();
        Child(slot, "Image").AddComponent<Image>();
        return slot.AddComponent<Button>();
    }

    static Bag Panel(int bagSlots = 3, int bodySlots = 2)
    {
        GameObject panel = Make("bag");
        Animated(panel);
        Bag bag = panel.AddComponent<Bag>();
        bag.bg_canvas = new GameObject("bg");
        bag.bagEquips = Enumerable.Range(0, bagSlots).Select(i => Slot("bag" + i)).ToArray();
        bag.bodyEquips = Enumerable.Range(0, bodySlots).Select(i => Slot("body" + i)).ToArray();
        bag.takeOnButton = Slot("takeOn");
        bag.takeOffButton = Slot("takeOff");
        bag.EquipNameText = new GameObject("name").AddComponent<Text>();
        bag.EquipDescribeText = new GameObject("describe").AddComponent<Text>();
        bag.GetEquipImage = new GameObject("got").AddComponent<Image>();
        Show(bag);
        Engine.Frame(1f / 60);
        return bag;
    }

    static string Icon(Button slot) => slot.transform.Find("Image").GetComponent<Image>().sprite?.name;

    static MyEquip Pickup(int id, Bag bag)
    {
        // The trigger sits at y −1.5, between the hero at 0 and the ground at −2 that the tests
        // set up.
        MyEquip pickup = Trigger("pickup", 0, -1.5f).AddComponent<MyEquip>();
        pickup.equip_id = id;
        pickup.bag = bag;
        return Show(pickup);
    }

    [Fact]
    public void APickupFillsTheFirstFreeSlotAndIsWornAndTakenOffThroughTheBag()
    {
        Ground(0, -2, 20);
        Hero(0, 0);
        Bag bag = Panel();
        Pickup(2, bag);
        // By now the pickup is gone, and item 2 is in bag slot 0 because that is the first free
        // one.
        Run(0.5f);
        Assert.Null(GameObject.Find("pickup"));
        Assert.Equal(0, Assert.Single(BagData.bagEquips, e => e.id == 2).position);
        Assert.Equal("equip_fly_shoes", Icon(bag.bagEquips[0]));
        Assert.True(bag.GetEquipImage.gameObject.activeSelf);
        Assert.Equal("equip_fly_shoes", bag.GetEquipImage.sprite.name);
        // About 2.4 s after the pickup, the image of the picked item is hidden again.
        Run(1.9f);
        Assert.False(bag.GetEquipImage.gameObject.activeSelf);

        bag.BagAnimation(1);
        Assert.True(bag.bg_canvas.activeSelf);
        Assert.True(IsIn(bag, "BagInAnimation"));
        bag.ClickbBagEquip(0);
        Assert.Equal("飞鞋", bag.EquipNameText.text);
        Assert.Equal("装备后可以在空中起跳，一共可以跳跃两次", bag.EquipDescribeText.text);
        Assert.True(bag.takeOnButton.gameObject.activeSelf);
        Assert.Equal("bag_button1", bag.bagEquips[0].GetComponent<Image>().sprite.name);

        // TakeOn moves the selected item from the bag list to the worn set, shows it in body slot
        // 0, restores the default icon in bag slot 0 and clears the name text.
        bag.TakeOn();
        Assert.Empty(BagData.bagEquips);
        Assert.True(Data.HaveEquip(2));
        Assert.Equal("equip_fly_shoes", Icon(bag.bodyEquips[0]));
        Assert.Equal("equip_default", Icon(bag.bagEquips[0]));
        Assert.Equal("", bag.EquipNameText.text);

        bag.ClickbBodyEquip(0);
        Assert.True(bag.takeOffButton.gameObject.activeSelf);
        bag.TakeOff();
        Assert.False(Data.HaveEquip(2));
        Assert.True(Data.HaveBagEquip(2));
        Assert.False(bag.takeOffButton.gameObject.activeSelf);
        bag.BagAnimation(0);
        Assert.False(bag.bg_canvas.activeSelf);
        Assert.True(IsIn(bag, "BagOutAnimation"));
    }

    [Fact]
    public void AnOwnedPickupRemovesItselfAndASecondClickClearsTheSelection()
    {
        BagData.AddBagEquip(new Equip { id = 1, name = "登山镐", position = 1 });
        BagData.AddBodyEquip(new Equip { id = 2, position = 0 });
        Ground(0, -2, 20);
        Hero(0, 0);
        Bag bag = Panel();
        Pickup(1, bag);
        Pickup(2, bag);
        // Both items are already held, so within one frame their pickups remove themselves and add
        // nothing.
        Engine.Frame(1f / 60);
        Assert.Null(GameObject.Find("pickup"));
        Run(0.5f);
        Assert.Equal(1, Assert.Single(BagData.bagEquips).id);
        Assert.Equal(2, Assert.Single(BagData.bodyEquips).id);

        // Slot 0 is empty, so clicking it does not show the take-on button.
        bag.ClickbBagEquip(0);
        Assert.False(bag.takeOnButton.gameObject.activeSelf);
        bag.ClickbBagEquip(1);
        Assert.Equal("登山镐", bag.EquipNameText.text);
        // Clicking the selected slot again clears the selection, so the later TakeOn has nothing
        // to move.
        bag.ClickbBagEquip(1);
        Assert.Equal("", bag.EquipNameText.text);
        Assert.False(bag.takeOnButton.gameObject.activeSelf);
        Assert.Equal("bag_button", bag.bagEquips[1].GetComponent<Image>().sprite.name);
        bag.TakeOn();
        Assert.Single(BagData.bodyEquips);
    }

    [Fact]
    public void TheFreeSlotSearchFillsGapsAndAFullSideKeepsTheItemWhereItWas()
    {
        BagData.AddBagEquip(new Equip { id = 0, position = 0 });
        BagData.AddBagEquip(new Equip { id = 3, position = 2 });
        BagData.AddBodyEquip(new Equip { id = 1, position = 0 });
        Bag bag = Panel(3, 1);
        // Bag slots 0 and 2 are taken, so item 2 fills the gap at 1. All three slots are then
        // full, so item 4 is refused.
        Assert.True(bag.AddBagEquip(2));
        Assert.Equal(1, BagData.bagEquips.Single(e => e.id == 2).position);
        Assert.False(bag.AddBagEquip(4));
        Assert.Equal(3, BagData.bagEquips.Count);

        bag.ClickbBagEquip(1);
        // The only body slot already holds item 1, so item 2 stays in bag slot 1 with its icon.
        bag.TakeOn();
        Assert.Equal(3, BagData.bagEquips.Count);
        Assert.False(Data.HaveEquip(2));
        Assert.Equal("equip_fly_shoes", Icon(bag.bagEquips[1]));
    }
}
