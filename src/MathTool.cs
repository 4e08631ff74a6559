/*
 * Static number helpers. They format clock-style time text, read and write mantissa-plus-exponent
 * strings, and give compact display with k/M/B/T and two-letter suffixes. Several also draw with
 * UnityEngine.Random: by probability or weight lists, or from a range without repeats.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Numerics;
using System.Text.RegularExpressions;
using UnityEngine;
using Random = UnityEngine.Random;

public static class MathTool
{
    /// <summary>
    ///     得到指定秒对应的 时:分:秒 格式
    /// </summary>
    /// <param name="sec"></param>
    /// <returns></returns>
    public static string GetStringTime(float sec)
    {
        // Example: 3725.9 s gives h 1, m 2, s 5, so "01:02:05". Hours are not wrapped at 24.
        var h = (int)(sec / 3600);
        var m = (int)((sec - h * 3600) / 60);
        var s = (int)(sec % 60);
        return h.ToString("00") + ":" + m.ToString("00") + ":" + s.ToString("00");
    }

    /// <summary>
    ///     处理带FE的字符为float
    /// </summary>
    /// <param name="s"></param>
    public static float ToFEfloat(string s)
    {
        // "1.5E+12" splits case-insensitively on "E+" into a mantissa and an exponent and returns
        // mantissa × 10^exponent. Strings without "E+" go straight to float.Parse. Table numbers
        // use a point whatever the device's locale.
        if (s.Contains("E+"))
        {
            var strings = Regex.Split(s, "E\\+", RegexOptions.IgnoreCase);
            var basedata = float.Parse(strings[0], CultureInfo.InvariantCulture);
            var powdata = float.Parse(strings[1], CultureInfo.InvariantCulture);
            // Mathf.Pow works in float, so results above about 3.4E+38 become infinity.
            var powBase = Mathf.Pow(10, powdata);
            var total = basedata * powBase;
            var bigValue = (float)(BigInteger)total;
            return total;
        }

        return float.Parse(s, CultureInfo.InvariantCulture);
    }

    /// <summary>
    ///     转换科技法表示
    /// </summary>
    /// <param name="num"></param>
    /// <returns></returns>
    public static string ToTechnologyLawString(long num)
    {
        // Starts at 10^10 and divides down while the mantissa is above 10. For 1.5e12 that gives
        // 150, then 15, then 1.5 with sPow 12, so "1.5E+12". Numbers below 10^10 keep exponent 10
        // with a mantissa under 1. A mantissa of exactly 10 is left unchanged.
        var sBase = num / Mathf.Pow(10, 10);
        var sPow = 10;
        while (sBase > 10)
        {
            sBase /= 10;
            sPow++;
        }

        return sBase + "E+" + sPow;
    }

    /// <summary>
    ///     处理数值展示  到百万级  k，百万级开始为M，千万级亿级为B
    /// </summary>
    public static string ToFEString(float num)
    {
        // Each band ends at 10^k − 1 and divides by its lower power: 1,234,567 falls in the M
        // band, 1.234567 → "1.2M". The N formats use the current culture, so separators can differ
        // by device.
        if (num <= Mathf.Pow(10, 3) - 1)
        {
            return num.ToString("N0");
        }

        if (num <= Mathf.Pow(10, 6) - 1)
        {
            return string.Format("{0:N1}k", num / Mathf.Pow(10, 3));
        }

        if (num <= Mathf.Pow(10, 9) - 1)
        {
            return string.Format("{0:N1}M", num / Mathf.Pow(10, 6));
        }

        if (num <= Mathf.Pow(10, 12) - 1)
        {
            return string.Format("{0:N1}B", num / Mathf.Pow(10, 9));
        }

        if (num <= Mathf.Pow(10, 15) - 1)
        {
            return string.Format("{0:N1}T", num / Mathf.Pow(10, 12));
        }

        if (num <= Mathf.Pow(10, 18) - 1)
        {
            return string.Format("{0:N1}aa", num / Mathf.Pow(10, 15));
        }

        if (num <= Mathf.Pow(10, 21) - 1)
        {
            return string.Format("{0:N1}ab", num / Mathf.Pow(10, 18));
        }

        if (num <= Mathf.Pow(10, 24) - 1)
        {
            return string.Format("{0:N1}ac", num / Mathf.Pow(10, 21));
        }

        if (num <= Mathf.Pow(10, 27) - 1)
        {
            return string.Format("{0:N1}ad", num / Mathf.Pow(10, 24));
        }

        if (num <= Mathf.Pow(10, 30) - 1)
        {
            return string.Format("{0:N1}ae", num / Mathf.Pow(10, 27));
        }

        if (num <= Mathf.Pow(10, 33) - 1)
        {
            return string.Format("{0:N1}af", num / Mathf.Pow(10, 30));
        }

        if (num <= Mathf.Pow(10, 36) - 1)
        {
            return string.Format("{0:N1}ag", num / Mathf.Pow(10, 33));
        }

        if (num <= Mathf.Pow(10, 39) - 1)
        {
            return string.Format("{0:N1}ah", num / Mathf.Pow(10, 36));
        }

        if (num <= Mathf.Pow(10, 42) - 1)
        {
            return string.Format("{0:N1}ai", num / Mathf.Pow(10, 39));
        }

        if (num <= Mathf.Pow(10, 45) - 1)
        {
            return string.Format("{0:N1}aj", num / Mathf.Pow(10, 42));
        }

        if (num <= Mathf.Pow(10, 48) - 1)
        {
            return string.Format("{0:N1}ak", num / Mathf.Pow(10, 45));
        }

        return num.ToString("N0");
    }

    /// <summary>
    ///     根据概率随机一个数 (float 概率方式)
    /// </summary>
    /// <param name="pros"></param>
    /// <returns></returns>
    public static int GetRandomNumByPros1(List<float> pros)
    {
        var index = 0;
        // Probabilities are used up in order. With {0.2, 0.5}, a draw of 0.45 passes 0.2, leaving
        // 0.25 < 0.5, so index 1 is picked. An empty list, or one that sums below the draw,
        // returns 0.
        var num = Random.Range(0f, 1.0f);
        for (var i = 0; i < pros.Count; i++)
        {
            if (num < pros[i])
            {
                index = i;
                break;
            }

            num -= pros[i];
        }

        return index;
    }

    /// <summary>
    ///     根据概率随机一个数 (int 概率方式 (equals 100))
    /// </summary>
    /// <returns></returns>
    public static int GetRandomNumByPros100(List<int> pros)
    {
        var index = 0;
        // Same walk over integer percentages with a draw of 0–99: with {30, 70}, a draw of 30
        // picks index 1 and 29 picks 0.
        var num = Random.Range(0, 100);
        for (var i = 0; i < pros.Count; i++)
        {
            if (num < pros[i])
            {
                index = i;
                break;
            }

            num -= pros[i];
        }

        return index;
    }

    /// <summary>
    ///     随机生成n个[min,max)的数据
    /// </summary>
    /// <param name="min"></param>
    /// <param name="max"></param>
    /// <param name="num"></param>
    /// <returns></returns>
    public static List<int> GetRandomNums(int min, int max, int num)
    {
        var aee = new List<int>();
        // Draws without repeats from a pool holding every value in [min,max). Asking for more than
        // the pool holds returns an empty list. For example (0, 5, 2) could give {3, 0}.
        if (max - min < num)
        {
            return aee;
        }

        for (var k = min; k < max; k++)
        {
            aee.Add(k);
        }

        var results = new List<int>();

        for (; num > 0; num--)
        {
            var index = Random.Range(0, aee.Count);
            results.Add(aee[index]);
            aee.Remove(aee[index]);
        }

        return results;
    }

    /// <summary>
    ///     根据权重获取随机值
    /// </summary>
    /// <param name="weight"></param>
    /// <param name="count"></param>
    /// <returns></returns>
    public static List<int> GetRandomListByWeight(List<int> weight, int count)
    {
        // A null list or a count of 0 or less returns weight itself, not a new list.
        if (weight == null || count <= 0)
        {
            return weight;
        }

        // If every weight is 0, the draw is always 0 and no index is added for that draw.
        var totalWeight = 0;
        foreach (var w in weight)
        {
            totalWeight += w;
        }

        var ret = new List<int>();

        for (var j = 0; j < count; j++)
        {
            // The returned indices follow the caller's order. With weights {1,3}, draw 0 gives
            // index 0 and draws 1–3 give index 1; a zero weight is never picked. Picks repeat freely.
            var randomWeight = Random.Range(0, totalWeight);
            for (var i = 0; i < weight.Count; i++)
            {
                if (randomWeight < weight[i])
                {
                    ret.Add(i);
                    break;
                }

                randomWeight -= weight[i];
            }
        }

        return ret;
    }
}
