// Stand-in for VoidItemAPI: it records which void item corrupts which item, and the game's
// Inventory turns every stack of a corrupted item into the void item when the void item is gained.
using System.Collections.Generic;
using System.Linq;
using RoR2;

namespace VoidItemAPI
{
    public static class VoidTransformation
    {
        static readonly List<(ItemDef voidItem, string itemName)> transformations = new List<(ItemDef, string)>();

        public static void CreateTransformation(ItemDef voidItem, ItemDef itemToTransform) => CreateTransformation(voidItem, itemToTransform.name);

        public static void CreateTransformation(ItemDef voidItem, params string[] itemNames)
        {
            foreach (string itemName in itemNames) transformations.Add((voidItem, itemName));
        }

        internal static IEnumerable<ItemIndex> ItemsCorruptedBy(ItemIndex voidItem) =>
            transformations.Where(t => t.voidItem.itemIndex == voidItem).Select(t => ItemCatalog.FindItemIndex(t.itemName));
    }
}
