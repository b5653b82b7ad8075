var Xy={ab:function(a){a.reverse()},
cd:function(a,b){a.splice(0,b)},
ef:function(a,b){var c=a[0];a[0]=a[b%a.length];a[b%a.length]=c}};
var Ab=function(a){a=a.split("");Xy.ef(a,3);Xy.cd(a,2);Xy.ab(a,5);Xy.ef(a,11);return a.join("")};
