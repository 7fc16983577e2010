/// <summary>
/// Multiplies the main body's mass by the cube of the props scale (scale 2 gives eight times the
/// mass), turns off AI processing and sets AI4.
/// </summary>
public class ABox : BaseAnimal
{
    protected override void extraStartProcessing()
    {
        mainRigidBody.mass *= getPropsOverride().getScale() * getPropsOverride().getScale() * getPropsOverride().getScale();
        getPropsOverride().disableAIProcessing();
        AI = BaseAnimalAI.AI4;
    }

    protected override void extraFixedUpdateProcessing()
    {
    }

    public override void idle()
    {
    }

    public override void walk()
    {
    }

    public override void run()
    {
    }
}
