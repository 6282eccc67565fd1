using InControl;

public class LocalInputManager : SingletonCO<LocalInputManager>
{
    public InputDevice Engineer => InputManager.ActiveDevice;
}
