/*
 * Checks what Awake leaves in the catalogs: English names for the items and the equipment, the
 * named buffs, the one custom tier and its members, the loaded model assets, and that gaining each
 * void item corrupts its paired items.
 */
using System.Linq;
using RoR2;
using Xunit;

namespace ChaoticItemsMod.Tests
{
    public class RegistrationTests : GameTest
    {
        [Fact]
        public void AwakeRegistersItemsEquipmentBuffsAndTierWithEnglishNames()
        {
            // The game's own registered items have no nameToken and drop out; two tokens have no
            // English text and come back as the raw token.
            var names = ItemCatalog.allItemDefs.Where(def => def.nameToken != null).Select(def => Language.GetString(def.nameToken));
            Assert.Equal(new[]
            {
                "1000-Leaf Corpsebloom", "Bloodlust", "Cleansed Cleaner", "Comically Large Spring", "Corrupt Accrual", "Cracked Flask",
                "Ethereal Charm", "Faulty Capacitor", "Heart of Order", "Heroin Mk.2", "ITEM_DRONEDAMAGECONTROLLER_NAME", "ITEM_DRONEREGENHP_NAME",
                "Overcharged Battery", "Shattered Heart of Order", "Spare Battery", "Voidflux Pauldron", "Voltage Regulator", "Warped Accolade",
            }, names.OrderBy(name => name, System.StringComparer.Ordinal));
            Assert.Equal("Reinforced Plating", Language.GetString(EquipmentCatalog.equipmentDefs.Single().nameToken));
            Assert.All(new[] { "Attack Speed Up", "Drone Healing", "Guarded", "Shockwave Cooldown", "Voidflux Recharge" }, name => Assert.NotNull(Buff(name)));

            var tier = ItemTierCatalog.allItemTierDefs.Single();
            // The custom tier named LunarVoid cannot be scrapped but can drop, and reports its
            // tier as (ItemTier)69.
            Assert.Equal(("LunarVoid", (ItemTier)69, false, true), (tier.name, tier.tier, tier.canScrap, tier.isDroppable));
            // Assert.Same checks that the three items point to the one registered tier def itself,
            // not to a copy.
            Assert.All(new[] { "VOIDFOCUS", "VOIDPAULDRON", "VOIDEULOGY" }, key => Assert.Same(tier, ItemCatalog.GetItemDef(Item(key))._itemTierDef));

            Assert.NotNull(ChaoticItemsMain.Assets);
            // LoadAsset gives a blank object named after the requested asset, so the name shows
            // which asset the item's model came from.
            Assert.Equal("VoidFocus", ItemCatalog.GetItemDef(Item("VOIDFOCUS")).pickupModelPrefab.name);
        }

        [Fact]
        public void GainingAVoidItemCorruptsEveryStackOfItsPairedItems()
        {
            var pairs = new[]
            {
                (Item("DRONEDAMAGE"), new[] { Item("DRONEREGEN") }),
                (Item("VOIDEULOGY"), new[] { ItemCatalog.FindItemIndex("RandomlyLunar") }),
                (Item("VOIDFOCUS"), new[] { ItemCatalog.FindItemIndex("FocusConvergence") }),
                (Item("VOIDHARPOON"), new[] { ItemCatalog.FindItemIndex("MoveSpeedOnKill") }),
                (Item("VOIDPAULDRON"), new[] { ItemCatalog.FindItemIndex("HalfAttackSpeedHalfCooldowns"), ItemCatalog.FindItemIndex("HalfSpeedDoubleHealth") }),
            };
            foreach (var (voidItem, corrupted) in pairs)
            {
                var inventory = Spawn().inventory;
                foreach (var item in corrupted) inventory.GiveItem(item, 2);
                inventory.GiveItem(voidItem, 1);
                // Worked number: the pauldron corrupts two items with 2 stacks each, so its count
                // becomes 1 + 2 × 2 = 5.
                Assert.Equal(1 + 2 * corrupted.Length, inventory.GetItemCount(voidItem));
                Assert.All(corrupted, item => Assert.Equal(0, inventory.GetItemCount(item)));
            }
        }
    }
}
