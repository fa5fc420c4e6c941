/*
 * Holds one row of per-grade integers read from a key/value dictionary; a missing key leaves its
 * value at 0, and non-numeric text makes int.Parse throw.
 */
using System;
using System.Collections.Generic;

public class DecompositionInfo {
    // 분해제작 경험치, 아이템 테이블 관련
    public int grade { get; set; }
    public int decomposition { get; set; }
    public int manufacture { get; set; }

    public DecompositionInfo(Dictionary<string, System.Object> item)
    {
        if (item.ContainsKey("grade"))
        {
            grade = int.Parse(item["grade"].ToString());
        }
        if (item.ContainsKey("decomposition"))
        {
            decomposition = int.Parse(item["decomposition"].ToString());
        }
        if (item.ContainsKey("manufacture"))
        {
            manufacture = int.Parse(item["manufacture"].ToString());
        }
    }
}
