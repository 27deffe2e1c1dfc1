/*
 * Contract for a data table that is filled from an array of strings.
 */
using UnityEngine;
public interface IDataBase
{
    void setTable(string[] strings);
}
