/*
 * Describes a window with a title, icon and index page, which can be shown.
 */
namespace PluginAPI
{
  public interface IFrameWindow
  {
    void Show();

    string Title { get; set; }


    string Icon { get; set; }

    string IndexPage { get; set; }

  }
}
