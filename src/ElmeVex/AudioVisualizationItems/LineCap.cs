/*
 * Line-end styles a canvas stroke takes through StrokeLineCap.
 */
namespace ElmeVex.AudioVisualizationItems;

public enum LineCap
{
    But,
    Square,
    Round
}
