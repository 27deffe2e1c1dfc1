/*
 * Static helpers: two in-place shuffles and a system-language check. Each shuffle copies the
 * input, then for each slot i draws a random index among the still-unused copy entries and writes
 * that entry into the original at i. It then moves the last unused entry into the drawn slot, so
 * the pool shrinks by one each pass and every element is placed once.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class Util
{
    /// <summary>  
    /// 得到泛型列一个拷贝，随机排列  
    /// </summary>  
    /// <typeparam name="T">列类型</typeparam>  
    /// <param name="sourceList">原始列</param>  
    /// <returns>随机排列的拷贝</returns>  
    public static List<T> RandomList<T>(List<T> sourceList)
    {
        // 输入合法性校验  
        if (null == sourceList || sourceList.Count <= 1)
        {
            // Null or single-element lists come back as given; longer lists are shuffled in place,
            // and the same instance is returned, not a new list.
            return sourceList;
        }

        // 原始列保持不变  
        List<T> copyList = new List<T>(sourceList);
        int copyListLength = copyList.Count;
        // 使用原始列的长度，声明新列的长度  
        int sourceListLength = copyListLength;
        // Example with [a,b,c]: draw 0 puts a in slot 0 and the copy becomes [c,b]; draw 1 puts b
        // in slot 1 and the pool is [c]; draw 0 puts c in slot 2.
        for (int i = 0; i < copyListLength; i++)
        {
            // 随机一个原始列的下标  
            int randomIndex = UnityEngine.Random.Range(0, sourceListLength);
            // 原始列对应的下标进行赋值操作  
            sourceList[i] = copyList[randomIndex];
            // 如果随机的下标是最后一位的话就不用交换  
            int lastIndex = sourceListLength - 1;
            if (randomIndex != lastIndex)
            {
                // 随机出来的下标与无序下标的最后一位交换  
                copyList[randomIndex] = copyList[lastIndex];
            }

            // 每出来一个无需列表的下标，无序列表就减少一位  
            sourceListLength--;
        }

        copyList.Clear();
        copyList = null;
        return sourceList;
    }

	/// <summary>
	/// Same shuffle for int arrays, but with no guard: a null array throws, and the input array
	/// itself is rearranged and returned.
	/// </summary>
	public static int[] RandomArray(int[] sourceArray)
	{
		int[] copyArray = new int[sourceArray.Length];
		Array.Copy(sourceArray, 0, copyArray, 0, sourceArray.Length);

		int copyListLength = copyArray.Length;
		int sourceListLength = copyListLength;
		for(int i = 0; i < copyListLength; i++)
		{
			int randomIndex = UnityEngine.Random.Range(0, sourceListLength);
			sourceArray[i] = copyArray[randomIndex];
			int lastIndex = sourceListLength - 1;
			if(randomIndex != lastIndex)
			{
				copyArray[randomIndex] = copyArray[lastIndex];
			}
			sourceListLength--;
		}
		copyArray = null;
		return sourceArray;
	}
    /// <summary>
    /// Current language
    /// </summary>
    /// <returns></returns>
    public static bool isChinese()
    {
        // Matches any SystemLanguage name containing Chinese, which covers Chinese,
        // ChineseSimplified and ChineseTraditional.
        if(Application.systemLanguage.ToString().Contains("Chinese"))
        {
            return true;
        }
        return false;
    }

}
