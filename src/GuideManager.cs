// Keeps the guide mode. The tutorial that reads it is not in this project.
public class GuideManager
{
    static GuideManager s_instance;
    int m_guideModeStatus;

    public static GuideManager Instance() { return s_instance ??= new GuideManager(); }

    public void SetGuideModeStatus(int status) { m_guideModeStatus = status; }
}
