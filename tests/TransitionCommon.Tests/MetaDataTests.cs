/*
 * Serializes ribbon and menu metadata lists and a config object to an XML string through Utility
 * and reads them back. Each check joins the fields with "|", so a single assertion covers every
 * property.
 */
using System.Collections.Generic;
using Xunit;

namespace TransitionCommon.Tests
{
    public class MetaDataTests
    {
        /// <summary>
        /// The declared type goes to the deserializer, so T must be the exact serialized type, such
        /// as List&lt;RibbonItemMetaData&gt;, for the cast to succeed.
        /// </summary>
        static T RoundTrip<T>(T value) { return (T)Utility.DeserializeFromString(Utility.SerializeToString(value), typeof(T)); }

        [Fact]
        public void MetaData_RoundTripsThroughUtilityXml()
        {
            RibbonItemMetaData ribbon = RoundTrip(new List<RibbonItemMetaData> {
                new RibbonItemMetaData("Paste", "Paste", "Paste /bit/b", "paste.png", 32, 48) { IsContextMenu = true, MenuID = "m", Text2 = "t2" } })[0];
            // Booleans join as "True" and numbers as plain digits; the "/b" markers in the tooltip
            // survive as literal text.
            Assert.Equal("Paste|Paste /bit/b|paste.png|32|48|True|m|t2",
                string.Join("|", ribbon.Name, ribbon.Tooltip, ribbon.IconName, ribbon.Width, ribbon.Height, ribbon.IsContextMenu, ribbon.MenuID, ribbon.Text2));

            MenuItemMetaData menu = RoundTrip(new List<MenuItemMetaData> { new MenuItemMetaData {
                Name = "Recent", Text = "$Recent", Parent = "File", HasChildren = true, HasSeperator = true, Shortcut = "Ctrl+R",
                LocX = 4, LocY = 5, Width = 30, ToolTipType = ToolTipTypes.Help } })[0];
            // The enum round-trips by name and is joined as "Help".
            Assert.Equal("Recent|$Recent|File|True|True|Ctrl+R|4|5|30|Help",
                string.Join("|", menu.Name, menu.Text, menu.Parent, menu.HasChildren, menu.HasSeperator, menu.Shortcut, menu.LocX, menu.LocY, menu.Width, menu.ToolTipType));

            ConfigMetaData config = RoundTrip(new ConfigMetaData { ActivationDelay = 7, AnimationDelay = 9 });
            Assert.Equal(new[] { 7, 9 }, new[] { config.ActivationDelay, config.AnimationDelay });
        }
    }
}
