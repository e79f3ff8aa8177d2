// The start. The game's plug-in loader is the host, so this does its part: it creates the plug-in,
// calls Awake, then prints what the plug-in registered in the game's catalogs (on the stand-in).
using System;
using System.Linq;
using ChaoticItemsMod;
using RoR2;

new ChaoticItemsMain().Awake();

Console.WriteLine("Items:");
foreach (var item in ItemCatalog.allItemDefs.Where(def => def.nameToken != null)) // the game's own items carry no tokens here
{
    Console.WriteLine($"  {Language.GetString(item.nameToken)} [{(item._itemTierDef ? item._itemTierDef.name : item.tier.ToString())}]");
}
Console.WriteLine("Equipment:");
foreach (var equipment in EquipmentCatalog.equipmentDefs)
{
    Console.WriteLine($"  {Language.GetString(equipment.nameToken)} [cooldown {equipment.cooldown} s]");
}
Console.WriteLine("Buffs:");
foreach (var buff in BuffCatalog.buffDefs)
{
    Console.WriteLine($"  {buff.name}{(buff.canStack ? " (stacks)" : "")}{(buff.isHidden ? " (hidden)" : "")}");
}
Console.WriteLine("Tiers:");
foreach (var tier in ItemTierCatalog.allItemTierDefs)
{
    Console.WriteLine($"  {tier.name} = {(int)tier.tier}, scrappable: {tier.canScrap}, droppable: {tier.isDroppable}");
}
