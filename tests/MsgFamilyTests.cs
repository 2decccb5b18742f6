using System;
using System.Linq;
using DrataVel.Reader.Api.Protocol.Gx;
using Xunit;

public class MsgFamilyTests
{
    [Fact]
    public void EveryMsgClassCarriesItsFamilysCategoryAndId()
    {
        var families = new[]
        {
            Tuple.Create("MsgApp", EnumG.MSG_TYPE_BIT_APP, typeof(eAppMid)),
            Tuple.Create("MsgBase", EnumG.MSG_TYPE_BIT_BASE, typeof(eBaseMid)),
            Tuple.Create("MsgUpgrade", EnumG.MSG_TYPE_BIT_UPDATA, typeof(eUpgradeMid)),
            Tuple.Create("MsgTest", EnumG.MSG_TYPE_BIT_TEST, typeof(eTestMid)),
        };
        var types = typeof(Message).Assembly.GetTypes()
            .Where(t => t.Name.StartsWith("Msg") && !t.IsAbstract && t.IsSubclassOf(typeof(Message)))
            .ToList();
        Assert.True(types.Count > 150, "only " + types.Count + " Msg classes found");
        int idsChecked = 0;
        foreach (Type type in types)
        {
            var family = families.SingleOrDefault(f => type.Name.StartsWith(f.Item1));
            Assert.True(family != null, type.Name + " belongs to no family");
            var msg = (Message)Activator.CreateInstance(type);
            Assert.True(family.Item2 == msg.msgType.mt_8_11, type.Name + ": mt_8_11 " + msg.msgType.mt_8_11);
            string member = type.Name.Substring(family.Item1.Length);
            if (Enum.GetNames(family.Item3).Contains(member))
            {
                byte id = Convert.ToByte(Enum.Parse(family.Item3, member));
                Assert.True(id == msg.msgType.msgId, type.Name + ": msgId " + msg.msgType.msgId + ", enum " + id);
                idsChecked++;
            }
        }
        Assert.True(idsChecked > 100, "only " + idsChecked + " ids checked");
    }
}
