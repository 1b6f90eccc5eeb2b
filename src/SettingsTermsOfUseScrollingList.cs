//##########################################################

// The terms of use live in the scene.
public class SettingsTermsOfUseScrollingList : ScrollingList {
}
