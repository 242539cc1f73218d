/*
 * One equipment stat, a type plus an integer amount; CreateCopy returns a separate instance with
 * both values.
 */
using System;
   
 
[Serializable]
public class EquipmentAttribute
{
    public EquipmentAttributeType attributeType;
    public int amount;

    public EquipmentAttribute CreateCopy()
    {
        EquipmentAttribute equipmentAttribute = new EquipmentAttribute();
        equipmentAttribute.attributeType = attributeType;
        equipmentAttribute.amount = amount;
        return equipmentAttribute;
    }
}
