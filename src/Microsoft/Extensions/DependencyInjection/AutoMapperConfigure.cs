/*
 * Registers object-to-object mappings that turn local corporation, personnel, device-binding and
 * attendance records into the publish requests of an upstream service. Configure is the single
 * entry point; each CreateMap chain wires destination members to source values, and the private
 * helpers below do the lookups and string shaping those chains call. Categorical values are
 * translated through switch tables: corporation type numbers and channel directions become
 * upstream codes, and Chinese position names become work-kind or job codes and names. Identity and
 * validity details come from the ID card, and dates are rendered as fixed-pattern text.
 */
using VelraTro.AutoMapper;
using VelraTro.Security.Model;
using VelraTro.Security.Model.Labor;
using VelraTro.Security.Upstream.RENDALIX.Request;
using System;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;

namespace Microsoft.Extensions.DependencyInjection
{
    /// <summary>
    /// Holds no state of its own, so the helpers depend only on their arguments, except GetAge,
    /// which also reads the current clock.
    /// </summary>
    internal class AutoMapperConfigure : AutoMapperConfiguration
    {
        /// <summary>
        /// Only declares mappings; nothing is converted here, and a mapping runs only later when
        /// the library maps one of these source types.
        /// </summary>
        public override void Configure()
        {
            // A corporation's name and code pass straight through, while its numeric type is
            // translated by GetCorpType.
            CreateMap<ProjectCorp, PublishCorpRequest>()
                .ForMember(d => d.Name, opt => opt.MapFrom(s => s.CorpName))
                .ForMember(d => d.Type, opt => opt.MapFrom(s => GetCorpType(s.CorpType)))
                .ForMember(d => d.Code, opt => opt.MapFrom(s => s.CorpCode))
                ;

            // IdentityType picks the branch. A value of 1 yields MemberType "M" and fills the job
            // code and name. A value of 2 yields "L" and fills the work-kind code and name. Any
            // other value also yields "L" but leaves all four of those members null. One position
            // name can therefore end up with different codes depending on IdentityType: for the
            // same name, GetJobCode returns "P_SGY" while GetWorkKindCode returns "GZ_SGY".
            CreateMap<PushPersonnelRequest, PublishPersonRequest>()
                .ForMember(d => d.Name, opt => opt.MapFrom(s => s.Name))
                .ForMember(d => d.MemberType, opt => opt.MapFrom(s => s.IdentityType == 1 ? "M" : "L"))
                .ForMember(d => d.Phone, opt => opt.MapFrom(s => s.PhoneNum))
                .ForMember(d => d.CorpName, opt => opt.MapFrom(s => s.CorpName))
                .ForMember(d => d.CorpType, opt => opt.MapFrom(s => GetCorpType(s.CorpType)))
                .ForMember(d => d.TeamName, opt => opt.MapFrom(s => s.Team.Name))
                .ForMember(d => d.WorkKindCode, opt => opt.MapFrom(s => s.IdentityType == 2 ? GetWorkKindCode(s.PositionName) : null))
                .ForMember(d => d.WorkKindName, opt => opt.MapFrom(s => s.IdentityType == 2 ? GetWorkKindName(s.PositionName) : null))
                .ForMember(d => d.JobCode, opt => opt.MapFrom(s => s.IdentityType == 1 ? GetJobCode(s.PositionName) : null))
                .ForMember(d => d.JobName, opt => opt.MapFrom(s => s.IdentityType == 1 ? GetJobName(s.PositionName) : null))
                .ForMember(d => d.IsTeamLeader, opt => opt.MapFrom(s => s.IsTeamLeader))
                .ForMember(d => d.CardNo, opt => opt.MapFrom(s => s.IDCard.IDNum))
                .ForMember(d => d.Sex, opt => opt.MapFrom(s => s.IDCard.Gender == Gender.Female ? "F" : "M"))
                .ForMember(d => d.Clan, opt => opt.MapFrom(s => s.IDCard.Issue))
                .ForMember(d => d.Birthday, opt => opt.MapFrom(s => s.IDCard.Birth.ToString("yyyy-MM-dd")))
                .ForMember(d => d.Age, opt => opt.MapFrom(s => GetAge(s.IDCard.Birth)))
                .ForMember(d => d.IssuingAuthority, opt => opt.MapFrom(s => s.IDCard.Authority))
                .ForMember(d => d.ValidityStart, opt => opt.MapFrom(s => GetStart(s.IDCard.DurationOfValidity)))
                .ForMember(d => d.ValidityEnd, opt => opt.MapFrom(s => GetEnd(s.IDCard.DurationOfValidity)))
                .ForMember(d => d.Address, opt => opt.MapFrom(s => s.IDCard.Address))
                .ForMember(d => d.ContractState, opt => opt.MapFrom(s => true))
                .ForMember(d => d.SafetyState, opt => opt.MapFrom(s => true))
                .ForMember(d => d.HealthState, opt => opt.MapFrom(s => true))
                .ForMember(d => d.InsureState, opt => opt.MapFrom(s => s.HasWorkInsurance))
                .ForMember(d => d.UploadState, opt => opt.MapFrom(s => true))
                .ForMember(d => d.BankState, opt => opt.MapFrom(s => true))
                .ForMember(d => d.InState, opt => opt.MapFrom(s => s.Status - 1))
                .ForMember(d => d.InTime, opt => opt.MapFrom(s => s.Status > 1 ? s.EntryTime.ToString("yyyy-MM-dd HH:mm:ss") : null))
                .ForMember(d => d.OutTime, opt => opt.MapFrom(s => s.Status > 2 ? s.ExitTime.ToString("yyyy-MM-dd HH:mm:ss") : null))
                .ForMember(d => d.SupplierCode, opt => opt.MapFrom(s => "RenneVik"))
                ;

            // Code and Name both carry the channel string, Category and supplier code are
            // constants, and direction is translated by GetChannelType.
            CreateMap<BindDeviceRequest, PublishDeviceRequest>()
                .ForMember(d => d.Code, opt => opt.MapFrom(s => s.Channel))
                .ForMember(d => d.Name, opt => opt.MapFrom(s => s.Channel))
                .ForMember(d => d.Category, opt => opt.MapFrom(s => "face"))
                .ForMember(d => d.SupplyCode, opt => opt.MapFrom(s => "RenneVik"))
                .ForMember(d => d.ChannelType, opt => opt.MapFrom(s => GetChannelType(s.InOrOut)))
                ;

            // Sn becomes the channel, matching the Code sent for devices. The ID number is the
            // card number, and the time is formatted to the second with the same pattern as
            // personnel entry and exit times.
            CreateMap<AttendanceItem, PublishAttendRequest>()
                .ForMember(d => d.Channel, opt => opt.MapFrom(s => s.Sn))
                .ForMember(d => d.CardNo, opt => opt.MapFrom(s => s.IDNum))
                .ForMember(d => d.Time, opt => opt.MapFrom(s => s.Time.ToString("yyyy-MM-dd HH:mm:ss")))
                .ForMember(d => d.SupplierCode, opt => opt.MapFrom(s => "RenneVik"))
                ;
        }

        /// <summary>
        /// Only the numbers 6 through 11 have their own names. Every other value, including zero
        /// and negatives, falls to PROFESSIONAL_SUBCONTRACTING, so an unknown type is sent as that
        /// category rather than rejected.
        /// </summary>
        private string GetCorpType(long type)
        {
            switch (type)
            {
                case 6: return "LABOR_SUBCONTRACT";
                case 7: return "CONSTRUCTION_CONTROL_UNIT";
                case 8: return "CONSTRUCTION_UNIT";
                case 9: return "GENERAL_CONTRACT";
                case 10: return "INVESTIGATION_UNIT";
                case 11: return "DESIGN_UNIT";
                default: return "PROFESSIONAL_SUBCONTRACTING";
            }
        }

        /// <summary>
        /// Serves the IdentityType 2 branch. An exact, case-sensitive match on the position name
        /// returns its code. Most codes start with GZ_, and ten of them are six-letter codes with
        /// no prefix. Any unlisted name, including null, which a string switch sends to default,
        /// returns "GZ_QT". The code is therefore never null, even though the paired
        /// GetWorkKindName falls back to its own default text.
        /// </summary>
        private string GetWorkKindCode(string name)
        {
            //CJBJSR	打桩工
            //GMQGHQ	货车司机
            //GZ_AQY	安全员
            //GZ_AZQG	安装钳工
            //GZ_AZQZG	安装起重工
            //GZ_BA	保安
            //GZ_BDAZG	变电安装工
            //GZ_BH	裱糊
            //GZ_BJ	保洁
            //GZ_BPG	爆破工
            //GZ_CCG	除尘工
            //GZ_CGY	仓管员
            //GZ_CIGY	采购员
            //GZ_CLFXG	测量放线工
            //GZ_CYJSJ	铲运机司机
            //GZ_DHG	电焊工
            //GZ_DQSBAZTSG 电气设备安装调试工
            //GZ_DXKQYSJCZG 大型空气压缩机操作工
            //GZ_FZSJSJJAZCXG 附着升降脚手架安装拆卸工
            //GZ_GCS	工程师
            //GZ_GCZYDLAZCXG 高处作业吊篮安装拆卸工
            //GZ_GCZYDLCZG 高处作业吊篮操作工
            //GZ_GDG	管道工
            //GZ_GDJZCTMG 古建筑传统木工
            //GZ_GJG	钢筋工
            //GZ_GJZCTCHG 古建筑传统彩画工
            //GZ_GJZCTSG 古建筑传统石工
            //GZ_GJZCTWG 古建筑传统瓦工
            //GZ_GJZCTYG 古建筑传统油工
            //GZ_GLRY	管理人员
            //GZ_HNTG	混凝土工
            //GZ_JSG	金属工
            //GZ_JXMG	精细木工
            //GZ_JXSBAZG	机械设备安装工
            //GZ_JXY	技术员
            //GZ_JZDG	建筑电工
            //GZ_JZG	架子工
            //GZ_JZMCAZG	建筑门窗安装工
            //GZ_JZMCMQAZG	建筑门窗幕墙安装工
            //GZ_JZQZJXAZCXG	建筑起重机械安装拆卸工
            //GZ_LDG	弱电工
            //GZ_MBG	模板工
            //GZ_MQ	幕墙
            //GZ_MQAZG	幕墙安装工
            //GZ_MQZZG	幕墙制作工
            //GZ_QJG	砌筑工
            //GZ_QZJSJ	起重机司机
            //GZ_QZXHG	起重信号工
            //GZ_RD	弱电
            //GZ_RT	暖通
            //GZ_SBG	司泵工
            //GZ_SCHL	石材护理
            //GZ_SG	石工
            //GZ_SGMG	手工木工
            //GZ_SGY	施工员
            //GZ_SJ	设计
            //GZ_SNCTSSAZG 室内成套设施安装工
            //GZ_TBG	涂裱工
            //GZ_TFG	通风工
            //GZ_TSFWJJSJ 土石方挖掘机司机
            //GZ_TTJSJ	推土机司机
            //GZ_WJCYHZGJXSJ 挖掘铲运和桩工机械司机
            //GZ_XF	消防
            //GZ_XLJSG	线路架设工
            //GZ_XZG	镶贴工
            //GZ_YLRQCZG 压力容器操作工
            //GZ_YLXJG	窑炉修筑工
            //GZ_YQG	油漆工
            //GZ_YSY	预算员
            //GZ_ZG	杂工
            //GZ_ZJCZG	桩机操作工
            //GZ_ZJY	造价员
            //GZ_ZLY	资料员
            //GZ_ZSZXG	装饰装修工
            //GZ_ZSZXMG	装饰装修木工
            //JDUDRD	防水工
            //KCZCSJ	外架工
            //PWOVHP	铁工
            //QINZIF	抹灰工
            //QWJNXV	泥工
            //TBNJDV	木工
            //VFNYTJ	水电工
            //WIPDTF	砼工
            //XMAQEA	水泥工
            //ZEYNDQ	泥水工
            switch (name)
            {
                case "打桩工": return "CJBJSR";
                case "货车司机": return "GMQGHQ";
                case "安全员": return "GZ_AQY";
                case "安装钳工": return "GZ_AZQG";
                case "安装起重工": return "GZ_AZQZG";
                case "保安": return "GZ_BA";
                case "变电安装工": return "GZ_BDAZG";
                case "裱糊": return "GZ_BH";
                case "保洁": return "GZ_BJ";
                case "爆破工": return "GZ_BPG";
                case "除尘工": return "GZ_CCG";
                case "仓管员": return "GZ_CGY";
                case "采购员": return "GZ_CIGY";
                case "测量放线工": return "GZ_CLFXG";
                case "铲运机司机": return "GZ_CYJSJ";
                case "电焊工": return "GZ_DHG";
                case "电气设备安装调试工": return "GZ_DQSBAZTSG";
                case "大型空气压缩机操作工": return "GZ_DXKQYSJCZG";
                case "附着升降脚手架安装拆卸工": return "GZ_FZSJSJJAZCXG";
                case "工程师": return "GZ_GCS";
                case "高处作业吊篮安装拆卸工": return "GZ_GCZYDLAZCXG";
                case "高处作业吊篮操作工": return "GZ_GCZYDLCZG";
                case "管道工": return "GZ_GDG";
                case "古建筑传统木工": return "GZ_GDJZCTMG";
                case "钢筋工": return "GZ_GJG";
                case "古建筑传统彩画工": return "GZ_GJZCTCHG";
                case "古建筑传统石工": return "GZ_GJZCTSG";
                case "古建筑传统瓦工": return "GZ_GJZCTWG";
                case "古建筑传统油工": return "GZ_GJZCTYG";
                case "管理人员": return "GZ_GLRY";
                case "混凝土工": return "GZ_HNTG";
                case "金属工": return "GZ_JSG";
                case "精细木工": return "GZ_JXMG";
                case "机械设备安装工": return "GZ_JXSBAZG";
                case "技术员": return "GZ_JXY";
                case "建筑电工": return "GZ_JZDG";
                case "架子工": return "GZ_JZG";
                case "建筑门窗安装工": return "GZ_JZMCAZG";
                case "建筑门窗幕墙安装工": return "GZ_JZMCMQAZG";
                case "建筑起重机械安装拆卸工": return "GZ_JZQZJXAZCXG";
                case "弱电工": return "GZ_LDG";
                case "模板工": return "GZ_MBG";
                case "幕墙": return "GZ_MQ";
                case "幕墙安装工": return "GZ_MQAZG";
                case "幕墙制作工": return "GZ_MQZZG";
                case "砌筑工": return "GZ_QJG";
                case "起重机司机": return "GZ_QZJSJ";
                case "起重信号工": return "GZ_QZXHG";
                case "弱电": return "GZ_RD";
                case "暖通": return "GZ_RT";
                case "司泵工": return "GZ_SBG";
                case "石材护理": return "GZ_SCHL";
                case "石工": return "GZ_SG";
                case "手工木工": return "GZ_SGMG";
                case "施工员": return "GZ_SGY";
                case "设计": return "GZ_SJ";
                case "室内成套设施安装工": return "GZ_SNCTSSAZG";
                case "涂裱工": return "GZ_TBG";
                case "通风工": return "GZ_TFG";
                case "土石方挖掘机司机": return "GZ_TSFWJJSJ";
                case "推土机司机": return "GZ_TTJSJ";
                case "挖掘铲运和桩工机械司机": return "GZ_WJCYHZGJXSJ";
                case "消防": return "GZ_XF";
                case "线路架设工": return "GZ_XLJSG";
                case "镶贴工": return "GZ_XZG";
                case "压力容器操作工": return "GZ_YLRQCZG";
                case "窑炉修筑工": return "GZ_YLXJG";
                case "油漆工": return "GZ_YQG";
                case "预算员": return "GZ_YSY";
                case "杂工": return "GZ_ZG";
                case "桩机操作工": return "GZ_ZJCZG";
                case "造价员": return "GZ_ZJY";
                case "资料员": return "GZ_ZLY";
                case "装饰装修工": return "GZ_ZSZXG";
                case "装饰装修木工": return "GZ_ZSZXMG";
                case "防水工": return "JDUDRD";
                case "外架工": return "KCZCSJ";
                case "铁工": return "PWOVHP";
                case "抹灰工": return "QINZIF";
                case "泥工": return "QWJNXV";
                case "木工": return "TBNJDV";
                case "水电工": return "VFNYTJ";
                case "砼工": return "WIPDTF";
                case "水泥工": return "XMAQEA";
                case "泥水工": return "ZEYNDQ";
                default: return "GZ_QT";
            }
        }

        /// <summary>
        /// Serves the IdentityType 1 branch with a separate, smaller table. Unlike the work-kind
        /// lookup, an unmatched name returns null, so JobCode is left empty while GetJobName still
        /// supplies its fallback text.
        /// </summary>
        private string GetJobCode(string name)
        {
            //P_AQY	安全员
            //GGRY	现场管理
            //P_XMJL	项目经理
            //P_JSFZR	技术负责人
            //P_AQFZR	安全负责人
            //P_ZLFZR	质量负责人
            //P_SGY	施工员
            //P_ZLYQ	质量员
            //P_BZY	标准员
            //P_CLY	材料员
            //P_JXY	机械员
            //P_LWY	劳务员
            //P_ZLY	        资料员
            switch (name)
            {
                case "安全员": return "P_AQY";
                case "现场管理": return "GGRY";
                case "项目经理": return "P_XMJL";
                case "技术负责人": return "P_JSFZR";
                case "安全负责人": return "P_AQFZR";
                case "质量负责人": return "P_ZLFZR";
                case "施工员": return "P_SGY";
                case "质量员": return "P_ZLYQ";
                case "标准员": return "P_BZY";
                case "材料员": return "P_CLY";
                case "机械员": return "P_JXY";
                case "劳务员": return "P_LWY";
                case "资料员": return "P_ZLY";
                default: return null;
            }
        }

        /// <summary>
        /// Echoes the position name when it is in the job table and returns the fixed fallback
        /// otherwise. The case list matches GetJobCode exactly, so the name is echoed exactly when
        /// a code was found.
        /// </summary>
        private string GetJobName(string name)
        {
            switch (name)
            {
                case "安全员": return "安全员";
                case "现场管理": return "现场管理";
                case "项目经理": return "项目经理";
                case "技术负责人": return "技术负责人";
                case "安全负责人": return "安全负责人";
                case "质量负责人": return "质量负责人";
                case "施工员": return "施工员";
                case "质量员": return "质量员";
                case "标准员": return "标准员";
                case "材料员": return "材料员";
                case "机械员": return "机械员";
                case "劳务员": return "劳务员";
                case "资料员": return "资料员";
                default: return "其他";
            }
        }

        /// <summary>
        /// Echoes the position name when it is in the work-kind table and returns the fixed
        /// fallback otherwise. The cases match GetWorkKindCode one for one, so adding a trade means
        /// adding it to both switches, or the code and name will disagree.
        /// </summary>
        private string GetWorkKindName(string name)
        {
            switch (name)
            {
                case "打桩工": return "打桩工";
                case "货车司机": return "货车司机";
                case "安全员": return "安全员";
                case "安装钳工": return "安装钳工";
                case "安装起重工": return "安装起重工";
                case "保安": return "保安";
                case "变电安装工": return "变电安装工";
                case "裱糊": return "裱糊";
                case "保洁": return "保洁";
                case "爆破工": return "爆破工";
                case "除尘工": return "除尘工";
                case "仓管员": return "仓管员";
                case "采购员": return "采购员";
                case "测量放线工": return "测量放线工";
                case "铲运机司机": return "铲运机司机";
                case "电焊工": return "电焊工";
                case "电气设备安装调试工": return "电气设备安装调试工";
                case "大型空气压缩机操作工": return "大型空气压缩机操作工";
                case "附着升降脚手架安装拆卸工": return "附着升降脚手架安装拆卸工";
                case "工程师": return "工程师";
                case "高处作业吊篮安装拆卸工": return "高处作业吊篮安装拆卸工";
                case "高处作业吊篮操作工": return "高处作业吊篮操作工";
                case "管道工": return "管道工";
                case "古建筑传统木工": return "古建筑传统木工";
                case "钢筋工": return "钢筋工";
                case "古建筑传统彩画工": return "古建筑传统彩画工";
                case "古建筑传统石工": return "古建筑传统石工";
                case "古建筑传统瓦工": return "古建筑传统瓦工";
                case "古建筑传统油工": return "古建筑传统油工";
                case "管理人员": return "管理人员";
                case "混凝土工": return "混凝土工";
                case "金属工": return "金属工";
                case "精细木工": return "精细木工";
                case "机械设备安装工": return "机械设备安装工";
                case "技术员": return "技术员";
                case "建筑电工": return "建筑电工";
                case "架子工": return "架子工";
                case "建筑门窗安装工": return "建筑门窗安装工";
                case "建筑门窗幕墙安装工": return "建筑门窗幕墙安装工";
                case "建筑起重机械安装拆卸工": return "建筑起重机械安装拆卸工";
                case "弱电工": return "弱电工";
                case "模板工": return "模板工";
                case "幕墙": return "幕墙";
                case "幕墙安装工": return "幕墙安装工";
                case "幕墙制作工": return "幕墙制作工";
                case "砌筑工": return "砌筑工";
                case "起重机司机": return "起重机司机";
                case "起重信号工": return "起重信号工";
                case "弱电": return "弱电";
                case "暖通": return "暖通";
                case "司泵工": return "司泵工";
                case "石材护理": return "石材护理";
                case "石工": return "石工";
                case "手工木工": return "手工木工";
                case "施工员": return "施工员";
                case "设计": return "设计";
                case "室内成套设施安装工": return "室内成套设施安装工";
                case "涂裱工": return "涂裱工";
                case "通风工": return "通风工";
                case "土石方挖掘机司机": return "土石方挖掘机司机";
                case "推土机司机": return "推土机司机";
                case "挖掘铲运和桩工机械司机": return "挖掘铲运和桩工机械司机";
                case "消防": return "消防";
                case "线路架设工": return "线路架设工";
                case "镶贴工": return "镶贴工";
                case "压力容器操作工": return "压力容器操作工";
                case "窑炉修筑工": return "窑炉修筑工";
                case "油漆工": return "油漆工";
                case "预算员": return "预算员";
                case "杂工": return "杂工";
                case "桩机操作工": return "桩机操作工";
                case "造价员": return "造价员";
                case "资料员": return "资料员";
                case "装饰装修工": return "装饰装修工";
                case "装饰装修木工": return "装饰装修木工";
                case "防水工": return "防水工";
                case "外架工": return "外架工";
                case "铁工": return "铁工";
                case "抹灰工": return "抹灰工";
                case "泥工": return "泥工";
                case "木工": return "木工";
                case "水电工": return "水电工";
                case "砼工": return "砼工";
                case "水泥工": return "水泥工";
                case "泥水工": return "泥水工";
                default: return "其他";
            }
        }

        /// <summary>
        /// Computes whole years completed from the local current date. Only the date part is
        /// compared, so the time of birth is ignored.
        /// </summary>
        private int GetAge(DateTime birthdate)
        {
            var today = DateTime.Now.Date;
            // This first guess counts a birthday in the current year as already passed and is
            // corrected below.
            var age = today.Year - birthdate.Year;

            // The birthday has not come yet this year
            if (today.Month < birthdate.Month || ((today.Month == birthdate.Month) && (today.Day < birthdate.Day)))
            {
                // Example: the years differ by 30, today is in March and the birthday is in June,
                // so the result is 29. With the same month, day 10 today against day 20 born gives
                // 29 as well, while day 20 gives 30. A birth date later than today gives zero or a
                // negative number.
                age--;
            }

            return age;
        }

        /// <summary>
        /// Pulls the start half of a validity range written as two parts joined by one hyphen.
        /// </summary>
        private string GetStart(string value)
        {
            var start = string.Empty;
            // The pattern needs exactly one hyphen with non-empty text on both sides. With no
            // hyphen, several hyphens, or an empty side, the match fails and the empty string is
            // returned. A null value makes Regex.Match throw instead.
            var match = Regex.Match(value, @"^(?<value>[^\-]+)\-[^\-]+$", RegexOptions.Compiled);
            if (match.Success)
            {
                // Spaces around the hyphen are trimmed, and every dot becomes a hyphen: "X.Y.Z -
                // P.Q.R" yields "X-Y-Z". Text that has no dots, such as a word for a card with no
                // expiry, passes through unchanged.
                start = match.Groups["value"].Value.Trim().Replace(".", "-");
            }

            return start;
        }

        /// <summary>
        /// Mirror of GetStart: the same one-hyphen rule applies, but the part after the hyphen is
        /// kept.
        /// </summary>
        private string GetEnd(string value)
        {
            var end = string.Empty;
            var match = Regex.Match(value, @"^[^\-]+\-(?<value>[^\-]+)$", RegexOptions.Compiled);
            if (match.Success)
            {
                // For "X.Y.Z - P.Q.R" this gives "P-Q-R". A range that GetStart rejects is
                // rejected here too, so both values are empty or both are filled.
                end = match.Groups["value"].Value.Trim().Replace(".", "-");
            }

            return end;
        }

        /// <summary>
        /// Maps the binding's direction number to the upstream string code. The comment above lists
        /// the upstream meanings, with 0 for entry, 1 for exit and 2 for both directions.
        /// </summary>
        private string GetChannelType(int type)
        {
            //入口：
            //0
            //出口：
            //1
            //双向：
            //2
            switch (type)
            {
                // The input values are not the same as the output codes: 1 stays "1", 2 becomes
                // "0", and every other input, including 0, becomes "2".
                case 1: return "1";
                case 2: return "0";
                default: return "2";
            }
        }
    }
}
