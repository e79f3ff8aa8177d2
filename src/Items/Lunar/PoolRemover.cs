/*
 * Defines a lunar item that takes the Cleansing Pool out of the director's interactables when a
 * body holding it changes inventory, and puts a pool card back on four stages once no one holds
 * it. Both actions live in one inventory-change hook, written as a lambda that shares the card and
 * the pooladded flag built in Init. The flag keeps each action from repeating until the other has
 * happened. The hook also needs the static Item, which Init creates before subscribing.
 */
using R2API;
using RoR2;
using UnityEngine;
using System;
using UnityEngine.AddressableAssets;
using UnityEngine.ResourceManagement;
using UnityEngine.ResourceManagement.ResourceLocations;
using RoR2.ExpansionManagement;
using static R2API.DirectorAPI;
using RoR2.ContentManagement;
using VoidItemAPI;
namespace ChaoticItemsMod.Items.Lunar
{
    public class PoolRemover : ItemBase
    {
        public static ItemDef Item;
        public string ItemName    = "Cleansed Cleaner";
        public string ItemDesc    = "Removes Cleansing Pools.";
        public string ItemPickup  = "Removes Cleansing Pools.";
        public string ItemLore    = "there is no lore, what did you expect?";
        public Sprite ItemSprite;
        public GameObject ItemModel;
        public ItemDisplayRuleDict ItemDisplay = new ItemDisplayRuleDict(null);

        public override void Init()
        {
            Item = ScriptableObject.CreateInstance<ItemDef>();
            ItemSprite = Resources.Load<Sprite>("Textures/MiscIcons/texMysteryIcon");
            ItemModel = Resources.Load<GameObject>("Prefabs/PickupModels/PickupMystery");
            Item.name = "ITEM_POOLREMOVER_NAME";
            Item.nameToken = "ITEM_POOLREMOVER_NAME";
            Item.descriptionToken = "ITEM_POOLREMOVER_DESC";
            Item.pickupToken = "ITEM_POOLREMOVER_PICKUP";
            Item.loreToken = "ITEM_POOLREMOVER_LORE";
            Item.pickupIconSprite = ItemSprite;
            Item.pickupModelPrefab = ItemModel;
            Item.hidden = false;
            Item.deprecatedTier = ItemTier.NoTier;
            Item.canRemove = true;
            // AIBlacklist keeps AI-controlled masters from being given it.
            Item.tags = new ItemTag[]
            {
                ItemTag.InteractableRelated,
                ItemTag.AIBlacklist
            };
            // This later assignment is the one that holds, so the item is lunar.
            Item.deprecatedTier = ItemTier.Lunar;
            InteractableSpawnCard cleanser = Addressables.LoadAssetAsync<InteractableSpawnCard>("RoR2/Base/ShrineCleanse/iscShrineCleanse.asset").WaitForCompletion();
            // A weight of 1 and zero required stage completions make the card eligible from the
            // first stage onward.
            DirectorCard poolcard = new DirectorCard
            {
                spawnCard = cleanser,
                selectionWeight = 1,
                minimumStageCompletions = 0
            };
            R2API.ItemAPI.Add(new CustomItem(Item, ItemDisplay));
            AddTokens();
            // Null until the first change, then whether the card was last added (true) or the pool
            // removed (false), so each is done once per change of state.
            bool? pooladded = null;
            On.RoR2.CharacterBody.OnInventoryChanged += delegate (On.RoR2.CharacterBody.orig_OnInventoryChanged orig, CharacterBody self)
            {
                // Trace: the first pickup finds pooladded null, removes the pool and sets it
                // false; later pickups while it is false skip this step.
                if (self.inventory && self.inventory.GetItemCount(Item.itemIndex) > 0 && pooladded != false)
                {
                    // Removes the pool by its DirectorAPI name rather than by the card built
                    // above.
                    DirectorAPI.Helpers.RemoveExistingInteractable(DirectorAPI.Helpers.InteractableNames.CleansingPool);
                    pooladded = false;
                }
                // A body with an inventory adds the card to the four listed stages when nobody
                // holds the item and the card isn't there yet.
                if (self.inventory && pooladded != true && Util.GetItemCountGlobal(Item.itemIndex, false, false) == 0)
                {
                    pooladded = true;
                    // The three named stages need no custom name, so an empty string is passed;
                    // only the Custom entry names its stage.
                    DirectorAPI.Helpers.AddNewInteractableToStage(poolcard, InteractableCategory.Shrines, DirectorAPI.Stage.SirensCall, "");
                    DirectorAPI.Helpers.AddNewInteractableToStage(poolcard, InteractableCategory.Shrines, DirectorAPI.Stage.WetlandAspect, "");
                    DirectorAPI.Helpers.AddNewInteractableToStage(poolcard, InteractableCategory.Shrines, DirectorAPI.Stage.ScorchedAcres, "");
                    DirectorAPI.Helpers.AddNewInteractableToStage(poolcard, InteractableCategory.Shrines, DirectorAPI.Stage.Custom, "ancientLoft");
                }
                // The game's inventory handling runs after either change.
                orig.Invoke(self);
            };            
        }

        public void AddTokens()
        {
            LanguageAPI.Add("ITEM_POOLREMOVER_NAME", ItemName);
            LanguageAPI.Add("ITEM_POOLREMOVER_DESC", ItemDesc);
            LanguageAPI.Add("ITEM_POOLREMOVER_PICKUP", ItemPickup);
            LanguageAPI.Add("ITEM_POOLREMOVER_LORE", ItemLore);
        }
    }
}
