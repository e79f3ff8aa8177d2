/*
 * Registers an item that, while a body holds at least one, overrides that body's primary skill
 * with the skill definition stored at the Treebot FireSyringe asset path. Init must run before any
 * inventory change reaches the hook, because the hook reads the static Item that Init creates. The
 * language tokens are added before the item is handed to ItemAPI. The override is applied on each
 * inventory change, ahead of the game's own inventory handling.
 */
using R2API;
using RoR2;       
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.AddressableAssets;
using UnityEngine.ResourceManagement;
using UnityEngine.ResourceManagement.ResourceLocations;
using RoR2.Skills;
using RoR2.ContentManagement;
using R2API.Utils;
using VoidItemAPI;

// TOKEN FORMAT: ITEM_DEFAULTER_NAME | ITEM_DEFAULTER_PICKUP | ITEM_DEFAULTER_DESC | ITEM_DEFAULTER_LORE |
/// <summary>
/// <para>1000-Leaf Corpsebloom</para>
/// <para>Tier: Legendary</para>
/// <para>Methodology: Replaces primary with inject.</para>
/// </summary>
namespace ChaoticItemsMod.Items.Lunar
{
    public class Defaulter : ItemBase
    {
        /// <summary>
        /// Static so the inventory hook can reach it; it stays null until Init creates it.
        /// </summary>
        public static ItemDef Item;
        public string ItemName    = "1000-Leaf Corpsebloom";
        public string ItemPickup  = "Gain +12 survivability and +6 consistency.";
        public string ItemDesc    = "Replaces your primary with DIRECTIVE: Inject.";
        public string ItemLore    = "rex's m1 is better at range than commando's due to not having falloff and an extremely predictable spread`";
        public Sprite ItemSprite;
        public GameObject ItemModel;
        /// <summary>
        /// Built from null, so the item has no display rules on character models.
        /// </summary>
        public ItemDisplayRuleDict ItemDisplay = new ItemDisplayRuleDict(null);

        public override void Init()
        {
            Item = ScriptableObject.CreateInstance<ItemDef>();
            ItemSprite = Resources.Load<Sprite>("Textures/MiscIcons/texMysteryIcon");
            ItemModel = Resources.Load<GameObject>("Prefabs/PickupModels/PickupMystery");
            // The name and every token reuse the keys that AddTokens registers; changing one
            // without the other leaves the raw key as the shown text.
            Item.name = "ITEM_DEFAULTER_NAME";
            Item.nameToken = "ITEM_DEFAULTER_NAME";
            Item.descriptionToken = "ITEM_DEFAULTER_DESC";
            Item.pickupToken = "ITEM_DEFAULTER_PICKUP";
            Item.loreToken = "ITEM_DEFAULTER_LORE";
            Item.pickupIconSprite = ItemSprite;
            Item.pickupModelPrefab = ItemModel;
            Item.hidden = false;
            Item.deprecatedTier = ItemTier.Tier3;            
            // Set false, so the game treats the item as one it may not take away.
            Item.canRemove = false;
            Item.tags = new ItemTag[]
            {
                ItemTag.Utility,
                ItemTag.BrotherBlacklist
            };
            AddTokens();
            // Subscribed before ItemAPI.Add, which does no harm because the hook acts only on
            // bodies that already hold Item.
            On.RoR2.CharacterBody.OnInventoryChanged += GainConsistency;
            R2API.ItemAPI.Add(new CustomItem(Item, ItemDisplay));
        }

        public void GainConsistency(On.RoR2.CharacterBody.orig_OnInventoryChanged orig, RoR2.CharacterBody self)
        {
            if (self.inventory)
            {
                int itemCount = self.inventory.GetItemCount(Item);
                if (itemCount > 0)
                {                    
                    // Loaded synchronously on every inventory change while the item is held;
                    // WaitForCompletion blocks until the asset is ready.
                    SkillDef skill = Addressables.LoadAssetAsync<SkillDef>("RoR2/Base/Treebot/TreebotBodyFireSyringe.asset").WaitForCompletion();
                    // The body's master object is the override source and Replacement is the
                    // priority, so the primary slot uses this skill in place of its own.
                    self.skillLocator.primary.SetSkillOverride(self.masterObject, skill, GenericSkill.SkillOverridePriority.Replacement);
                }
            }
            // The original method runs last, so the game's inventory handling sees the primary
            // slot with the override already set.
            orig.Invoke(self);
        }

        public void AddTokens()
        {
            LanguageAPI.Add("ITEM_DEFAULTER_NAME", ItemName);
            LanguageAPI.Add("ITEM_DEFAULTER_DESC", ItemDesc);
            LanguageAPI.Add("ITEM_DEFAULTER_PICKUP", ItemPickup);
            LanguageAPI.Add("ITEM_DEFAULTER_LORE", ItemLore);
        }
    }
}
