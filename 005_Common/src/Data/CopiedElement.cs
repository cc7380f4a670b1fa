/*
 * Plain data holder pairing a Rect with a list of integers.
 */
using System.Collections.Generic;
using System.Windows;

namespace Common.Data
{
    public class CopiedElement
    {
        public Rect rect { get; set; }
        public List<int> list { get; set; }
    }
}
