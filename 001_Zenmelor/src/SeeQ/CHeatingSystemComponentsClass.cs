/*
 * Five concrete heating components that differ only in the name they store in s_name. That name is
 * what WriteHeatingSystem writes, what CreateComponentByClassName matches on reload, and what
 * calcNewPrice checks for the solar-panel temperature cap; all pricing and parameter handling
 * comes from CHeatingComponent.
 */
namespace Zenmelor.SeeQ
{
    class CBufferProSun400 : CHeatingComponent
    {
        public CBufferProSun400(EComponentFunction _Function) : base(_Function)
        {
            this.s_name = "BufferProSun400";
        }
    }

    class CRadiator : CHeatingComponent
    {
        public CRadiator(EComponentFunction _Function) : base(_Function)
        {
            this.s_name = "Radiator";
        }
    }

    class CSolarPanelSOLAR600 : CHeatingComponent
    {
        public CSolarPanelSOLAR600(EComponentFunction _Function) : base(_Function)
        {
            this.s_name = "SolarPanelSOLAR600";
        }
    }

    class CWoodHeatingVariaAhH20 : CHeatingComponent
    {
        public CWoodHeatingVariaAhH20(EComponentFunction _Function) : base(_Function)
        {
            this.s_name = "WoodHeatingVariaAhH20";
        }
    }

    class CBufferSPS800 : CHeatingComponent
    {
        public CBufferSPS800(EComponentFunction _Function): base(_Function)
        {
            this.s_name = "BufferSPS800";
        }
    }
}
