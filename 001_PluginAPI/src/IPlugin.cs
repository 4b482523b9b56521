/*
 * Describes a named plugin with an ordering index and two hooks, Init and Started.
 */
namespace PluginAPI
{
  public interface IPlugin
  {
    string Name { get; }


    /// <summary>
    /// 启动顺序
    /// </summary>
    int InitIndex { get; }


    void Init();


    void Started();
  }
}
