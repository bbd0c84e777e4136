/// <summary>
/// Enumeration type for UniWebView orientation.
/// Please refer to UniWebViewToolbar.Orientation for more information.
/// </summary>
public enum UniWebViewOrientation {
    /// <summary>
    /// Orientation for portrait mode (UIInterfaceOrientationPortrait).
    /// </summary>
    Portrait,
    
    /// <summary>
    /// Orientation for landscape mode (UIInterfaceOrientationLandscapeLeft/Right).
    /// </summary>
    LandScape = 1
}
/// <summary>
/// Enumeration type for toolbar transition effect edge.
/// </summary>
/// <remarks>
/// Please refer to <em>UniWebViewToolbar.EdgeTransition</em> for more information.
/// </remarks>
public enum UniWebViewTransitionEdge {
    /// <summary>
    /// No transition effect.
    /// </summary>
    None,

    /// <summary>
    /// Transition effect start/off from the top of the screen.
    /// </summary>
    Top,

    /// <summary>
    /// Transition effect start/off from the left of the screen.
    /// </summary>
    Left,

    /// <summary>
    /// Transition effect start/off from the bottom of the screen.
    /// </summary>
    Bottom,

    /// <summary>
    /// Transition effect start/off from the right of the screen.
    /// </summary>
    Right
}
