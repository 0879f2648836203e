/*
 * Declares an empty Main entry point that performs no work.
 */
using UnityEngine;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine.UI;

namespace LevelSelection
{
    class Program
    {
        
        static void Main(string[] args)
        {
        }
    }
}
