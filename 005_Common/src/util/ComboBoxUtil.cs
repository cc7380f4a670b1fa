/*
 * Selects ComboBox items by their Tag and reads the selected item's Tag back as a string or an
 * int. Both directions expect every item to be a ComboBoxItem; any other item type makes the cast
 * fail.
 */
using System;
using System.Windows.Controls;

namespace Common.util
{
    public class ComboBoxUtil
    {
        /// <summary>
        /// Compares the Tag text with currVal; an item with no Tag yields null and matches only a
        /// null currVal. Other items' selection is not cleared.
        /// </summary>
        public static void initComboBox(ComboBox comboBox, string currVal)
        {
            foreach (ComboBoxItem comboBoxItem in comboBox.Items)
            {
                string val = comboBoxItem.Tag?.ToString();
                if (val == currVal)
                {
                    comboBoxItem.IsSelected = true;
                }
            }
        }

        public static void initComboBox(ComboBox comboBox, int currVal)
        {
            foreach (ComboBoxItem comboBoxItem in comboBox.Items)
            {
                // Convert.ToInt32 turns a null Tag into 0, so untagged items match currVal 0; a
                // non-numeric Tag string throws FormatException.
                int val = Convert.ToInt32(comboBoxItem.Tag);
                if (val == currVal)
                {
                    comboBoxItem.IsSelected = true;
                }
            }
        }

        public static int getIntValue(ComboBox comboBox)
        {
            // Returns 0 both when nothing is selected and when the selected item has no Tag, so
            // callers cannot tell these apart from a real 0.
            int val = 0;

            ComboBoxItem comboBoxItem = (ComboBoxItem) comboBox.SelectedItem;
            if (comboBoxItem != null)
            {
                if (comboBoxItem.Tag != null)
                {
                    val = Convert.ToInt32(comboBoxItem.Tag);
                }
            }

            return val;
        }

        public static string getStringValue(ComboBox comboBox)
        {
            // An empty string, not null, is returned for no selection or no Tag.
            string val = "";

            ComboBoxItem comboBoxItem = (ComboBoxItem)comboBox.SelectedItem;
            if (comboBoxItem != null)
            {
                if (comboBoxItem.Tag != null)
                {
                    val = comboBoxItem.Tag.ToString();
                }
            }

            return val;
        }
    }
}
