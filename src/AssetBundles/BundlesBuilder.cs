/*
 * Declares a class that holds only a static output path and a release flag.
 */
using UnityEditor;
using UnityEngine;
using Zenject;

namespace AssetBundles
{
  public class BundlesBuilder
  {
    private static string _outputPath;
    private static bool _isRelease;
  }
}
