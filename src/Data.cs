/*
 * ScriptableObject asset holding the question bank; DeepClone copies a data-contract-serializable
 * object by writing it to a memory stream, rewinding, and reading a new object back.
 */
using System.IO;
using System.Runtime.Serialization;
using UnityEngine;

[CreateAssetMenu(fileName = "Data")]
public class Data : ScriptableObject
{
    public QuestionData[] questionData;

    public T DeepClone<T>(T obj)
    {
        using (var ms = new MemoryStream())
        {
            var serializer = new DataContractSerializer(typeof(T));
            serializer.WriteObject(ms, obj);
            ms.Position = 0;

            return (T)serializer.ReadObject(ms);
        }
    }
}
