/*
 * Exercises ObjectAttribute, Mechanism and CryptokiCollection on their own, with no Cryptoki
 * instance or slot, checking how each value kind is stored and how types are named. Each test
 * builds its objects locally, so no shared state links them.
 */
using System;
using Jaldelio.NCryptoki;
using Xunit;

namespace NCryptoki.Tests
{
    /// <summary>
    /// Values and names that need no module.
    /// </summary>
    public class ValuesTests
    {
        [Fact]
        public void ObjectAttributeHoldsEachKindOfValueAndNamesItsType()
        {
            ObjectAttribute token = new ObjectAttribute(ObjectAttribute.CKA_TOKEN, true);
            Assert.Equal(true, token.AttributeValue);
            // A boolean true is stored as the single raw byte 1.
            Assert.Equal(new byte[] { 1 }, token.RawValue);
            Assert.Equal("TOKEN", token.AttributeName);

            ObjectAttribute cls = new ObjectAttribute(ObjectAttribute.CKA_CLASS, 0x01020304);
            Assert.Equal(0x01020304, cls.AttributeValue);
            // The raw form puts the low byte first, so 0x01020304 becomes 4, 3, 2, 1.
            Assert.Equal(new byte[] { 4, 3, 2, 1 }, cls.RawValue);

            ObjectAttribute label = new ObjectAttribute(ObjectAttribute.CKA_LABEL, "é label");
            Assert.Equal("é label", label.AttributeValue);
            // An attribute built with only a type reads back its type's default: an empty string
            // for a label, false for a flag, 0 for an integer.
            Assert.Equal(string.Empty, new ObjectAttribute(ObjectAttribute.CKA_LABEL).AttributeValue);
            Assert.Equal(false, new ObjectAttribute(ObjectAttribute.CKA_TOKEN).AttributeValue);
            Assert.Equal(0, new ObjectAttribute(ObjectAttribute.CKA_CLASS).AttributeValue);

            ObjectAttribute value = new ObjectAttribute(ObjectAttribute.CKA_VALUE, new byte[] { 9, 8 });
            Assert.Equal(new byte[] { 9, 8 }, value.AttributeValue);
            Assert.Equal("VALUE", value.AttributeName);
            // A type with no known name is shown with its hex value.
            Assert.Equal("(Undefined Type 0x7777)", new ObjectAttribute(0x7777).AttributeName);

            // A double is not one of the value kinds the constructor takes, so it throws with
            // ErrorCode -2.
            CryptokiException ex = Assert.Throws<CryptokiException>(() => new ObjectAttribute(ObjectAttribute.CKA_VALUE, 1.5));
            Assert.Equal(-2, ex.ErrorCode);
        }

        [Fact]
        public void MechanismNamesItsTypeAndTakesANewOne()
        {
            Mechanism mech = Mechanism.SHA1_RSA_PKCS;
            Assert.Equal(Mechanism.CKM_SHA1_RSA_PKCS, mech.MechanismType);
            Assert.Null(mech.Parameter);
            Assert.Equal("SHA1_RSA_PKCS", mech.MechanismName);
            Assert.Equal("SHA1", Mechanism.SHA1.MechanismName);

            // Set replaces both the type and the parameter, and the name follows the new type.
            mech.Set(Mechanism.CKM_AES_CBC_PAD, new byte[16]);
            Assert.Equal("AES_CBC_PAD", mech.MechanismName);
            Assert.Equal(16, mech.Parameter.Length);
            // An unknown mechanism uses a different name format from an unknown attribute.
            Assert.Equal("Value=0x7777", new Mechanism(0x7777, null).MechanismName);
        }

        [Fact]
        public void CryptokiCollectionWorksAsAList()
        {
            CryptokiCollection list = new CryptokiCollection();
            ObjectAttribute a = new ObjectAttribute(ObjectAttribute.CKA_TOKEN, true);
            ObjectAttribute b = new ObjectAttribute(ObjectAttribute.CKA_LABEL, "b");
            // Add returns the new item's index, 0 on an empty list.
            Assert.Equal(0, list.Add(a));
            list.Insert(0, b);
            Assert.Equal(2, list.Count);
            Assert.Same(b, list[0]);
            Assert.Equal(1, list.IndexOf(a));
            list.Remove(b);
            Assert.True(list.Contains(a));
            Assert.False(list.Contains(b));
            // Once b is removed, a is back at index 0.
            list.RemoveAt(0);
            Assert.Empty(list);
        }
    }
}
