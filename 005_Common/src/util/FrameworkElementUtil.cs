/*
 * Finds WPF elements by name or type and computes layout bounds for groups of elements. The Canvas
 * and Grid lookups scan only direct children. The menu lookups recurse through nested MenuItem
 * collections. GetChildObject walks the visual tree depth-first and returns the first match in
 * pre-order. The alignment helpers treat Margin.Left and Margin.Top as an element's position and
 * Width and Height as its size, so together getMinX, getMaxX, getMinY and getMaxY give the
 * bounding box of a selection.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace Common.util
{
    /// <summary>
    /// wpf控件工具类
    /// </summary>
    public class FrameworkElementUtil
    {
        /// <summary>
        /// 根据元素name查找节点
        /// </summary>
        /// <param name="canvas">画布节点</param>
        /// <param name="name">查找元素name</param>
        /// <returns>查找到的节点</returns>
        public static FrameworkElement getByName(Canvas canvas, string name)
        {
            // Only direct children are checked, and the foreach cast throws InvalidCastException
            // if a child is not a FrameworkElement. Returns null when no name matches, and the
            // first match when names repeat.
            FrameworkElement ret = null;

            //遍历所有元素
            foreach (FrameworkElement item in canvas.Children)
            {
                //节点名称匹配
                if (item.Name == name)
                {
                    ret = item;
                    break;
                }
            }

            return ret;
        }

        /// <summary>
        /// 根据元素name查找节点
        /// </summary>
        /// <param name="grid">网格节点</param>
        /// <param name="name">查找元素name</param>
        /// <returns>查找到的节点</returns>
        public static FrameworkElement getByName(Grid grid, string name)
        {
            // Works like the Canvas overload, over the grid's direct children only.
            FrameworkElement ret = null;

            //遍历所有元素
            foreach (FrameworkElement item in grid.Children)
            {
                //节点名称匹配
                if (item.Name == name)
                {
                    ret = item;
                    break;
                }
            }

            return ret;
        }

        /// <summary>
        /// 根据元素name查找节点递归专用
        /// </summary>
        /// <param name="items">菜单集合</param>
        /// <param name="name">菜单名称</param>
        /// <returns>查找到的节点</returns>
        public static MenuItem getByName(ItemCollection items, string name)
        {
            // Depth-first: each item's own name is checked before its submenu, so a parent wins
            // over a same-named descendant and earlier branches win over later ones. Every item
            // must be a MenuItem, since a Separator or any other item fails the foreach cast.
            MenuItem ret = null;

            //遍历一级节点
            foreach (MenuItem item in items)
            {
                //菜单名称匹配
                if (item.Name == name)
                {
                    ret = item;
                    return ret;
                }

                //在当前节点下查找
                ret = getByName(item.Items, name);

                if (ret != null)
                {
                    return ret;
                }
            }

            return null;
        }

        /// <summary>
        /// 启用菜单里所有的菜单元素专用递归
        /// </summary>
        /// <param name="items">菜单集合</param>
        public static void enableAllMenuItem(ItemCollection items)
        {
            // Enables every MenuItem at every depth; an empty collection ends the recursion.
            foreach (MenuItem item in items)
            {
                item.IsEnabled = true;

                enableAllMenuItem(item.Items);
            }
        }

        /// <summary>
        /// 递归查找子控件
        /// </summary>
        /// <typeparam name="T">合法的子控件</typeparam>
        /// <param name="obj">父对象</param>
        /// <param name="name">子控件名称</param>
        /// <returns>子控件对象</returns>
        public static T GetChildObject<T>(DependencyObject obj, string name) where T : FrameworkElement
        {
            DependencyObject child = null;

            T grandChild = null;

            // Searches children in index order and recurses into each one before moving to the
            // next sibling.
            for (int i = 0; i <= System.Windows.Media.VisualTreeHelper.GetChildrenCount(obj) - 1; i++)
            {
                child = System.Windows.Media.VisualTreeHelper.GetChild(obj, i);

                // A null or empty name matches the first element of type T, whatever its name.
                if (child is T && (((T)child).Name == name || string.IsNullOrEmpty(name)))
                    return (T)child;

                grandChild = GetChildObject<T>(child, name);

                if (grandChild != null)
                    return grandChild;
            }

            return null;
        }

        /// <summary>
        /// 递归查找子控件
        /// </summary>
        /// <typeparam name="T">合法的子控件</typeparam>
        /// <param name="obj">父对象</param>
        /// <returns>子控件对象</returns>
        public static T GetChildObject<T>(DependencyObject obj) where T : FrameworkElement
        {
            // A null root returns null before VisualTreeHelper is called.
            if (obj == null)
                return null;

            DependencyObject child = null;

            T grandChild = null;

            for (int i = 0; i <= System.Windows.Media.VisualTreeHelper.GetChildrenCount(obj) - 1; i++)
            {
                child = System.Windows.Media.VisualTreeHelper.GetChild(obj, i);

                // The first T found in pre-order wins, even when a shallower T sits in a later
                // sibling's subtree.
                if (child is T)
                    return (T)child;

                grandChild = GetChildObject<T>(child);

                if (grandChild != null)
                    return grandChild;
            }

            return null;
        }


        #region 对齐方法
        /// <summary>
        /// 获取X最小值
        /// </summary>
        /// <param name="list"></param>
        /// <returns></returns>
        public static double getMinX(List<FrameworkElement> list)
        {
            // The list must not be empty, or doubles[0] throws IndexOutOfRangeException. Example:
            // lefts 50 and 10 sort to [10, 50], giving 10.
            double[] doubles = new double[list.Count];

            for (int i = 0; i < list.Count; i++)
            {
                doubles[i] = list[i].Margin.Left;
            }

            Array.Sort(doubles);

            return doubles[0];
        }

        /// <summary>
        /// 排序从小到大
        /// </summary>
        /// <param name="list"></param>
        /// <returns></returns>
        public static List<FrameworkElement> sortX(List<FrameworkElement> list)
        {
            // Sorts the passed list in place and returns that same instance. List.Sort is
            // unstable, so elements with equal Margin.Left may swap places.
            list.Sort((FrameworkElement a, FrameworkElement b) => { return a.Margin.Left.CompareTo(b.Margin.Left); });
            return list;
        }

        /// <summary>
        /// 排序从小到大
        /// </summary>
        /// <param name="list"></param>
        /// <returns></returns>

        public static List<FrameworkElement> sortY(List<FrameworkElement> list)
        {
            // Sorts in place by Margin.Top and, like sortX, is unstable.
            list.Sort((FrameworkElement a, FrameworkElement b) => { return a.Margin.Top.CompareTo(b.Margin.Top); });
            return list;
        }

        /// <summary>
        /// 获取X最大值
        /// </summary>
        /// <param name="list"></param>
        /// <returns></returns>
        public static double getMaxX(List<FrameworkElement> list)
        {
            double[] doubles = new double[list.Count];

            for (int i = 0; i < list.Count; i++)
            {
                // Right edge = Margin.Left + Width. Example: left 10 with width 30 and left 50
                // with width 40 give 40 and 90, so the result is 90. An unset Width is NaN, which
                // Array.Sort orders first.
                doubles[i] = list[i].Margin.Left + list[i].Width;
            }

            Array.Sort(doubles);

            return doubles[doubles.Length - 1];
        }

        /// <summary>
        /// 获取Y最小值
        /// </summary>
        /// <param name="list"></param>
        /// <returns></returns>
        public static double getMinY(List<FrameworkElement> list)
        {
            // Needs a non-empty list, as getMinX does.
            double[] doubles = new double[list.Count];

            for (int i = 0; i < list.Count; i++)
            {
                doubles[i] = list[i].Margin.Top;
            }

            Array.Sort(doubles);

            return doubles[0];
        }

        /// <summary>
        /// 获取Y最大值
        /// </summary>
        /// <param name="list"></param>
        /// <returns></returns>
        public static double getMaxY(List<FrameworkElement> list)
        {
            double[] doubles = new double[list.Count];

            for (int i = 0; i < list.Count; i++)
            {
                // Bottom edge = Margin.Top + Height. Height must be set explicitly, for the same
                // reason as Width in getMaxX.
                doubles[i] = list[i].Margin.Top + list[i].Height;
            }

            Array.Sort(doubles);

            return doubles[doubles.Length - 1];
        }

        #endregion

        /// <summary>
        /// 判断当前组件是否在列表里
        /// </summary>
        /// <param name="list"></param>
        /// <param name="find"></param>
        /// <returns></returns>
        public static bool isIn(List<FrameworkElement> list, FrameworkElement find)
        {
            bool ret = false;

            // Compares references, not names, and scans the whole list even after a match.
            foreach (FrameworkElement item in list)
            {
                if (item == find)
                {
                    ret = true;
                }
            }

            return ret;
        }
    }
}
